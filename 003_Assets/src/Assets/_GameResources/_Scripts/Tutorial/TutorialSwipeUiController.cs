/*
 * Shows one swipe hint at a time. Each Show call turns on the object and exactly one of the two
 * arrows, and Hide turns off both arrows and the object.
 */
using UnityEngine;

// The hand showing which way the tutorial wants the screen swiped.
public class TutorialSwipeUiController : MonoBehaviour
{
    public GameObject LeftSwipeUI;
    public GameObject RightSwipeUI;

    public void ShowLeftSwipeUI()
    {
        gameObject.SetActive(true);
        LeftSwipeUI.SetActive(true);
        RightSwipeUI.SetActive(false);
    }

    public void ShowRightSwipeUI()
    {
        gameObject.SetActive(true);
        LeftSwipeUI.SetActive(false);
        RightSwipeUI.SetActive(true);
    }

    public void Hide()
    {
        LeftSwipeUI.SetActive(false);
        RightSwipeUI.SetActive(false);
        gameObject.SetActive(false);
    }
}
