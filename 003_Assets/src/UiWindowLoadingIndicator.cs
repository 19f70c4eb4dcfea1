/*
 * Loading indicator that empties its debug label and turns the loading icon -3 degrees about its z
 * axis each time Update runs.
 */
using UnityEngine;

public class UiWindowLoadingIndicator : MonoBehaviour
{
    public UIPanel Panel;
    public UILabel DebugLabel;
    public UISprite LoadingIcon;
    public UISprite ClickShield;

    int tempCount = 0;
    float timePassedInS = 0;
    string[] PostfixArray = new string[] { ".", "..", "...", "...." };

    public void Update()
    {
        DebugLabel.text = string.Empty;

        // The step is per call and not scaled by time, so the spin speed follows the frame rate.
        LoadingIcon.transform.Rotate(Vector3.forward, -3f);
    }
}
