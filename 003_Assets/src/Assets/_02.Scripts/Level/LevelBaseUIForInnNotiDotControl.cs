/*
 * Shows and hides two notification dots, one for the main quest and one for completion, by setting
 * each object's active state on its own.
 */
using UnityEngine;

public class LevelBaseUIForInnNotiDotControl : MonoBehaviour
{
    public GameObject MainQuestNotiDot;
    public GameObject CompleteNotiDot;
    
    //================================================================

    //[Properties]
    public void ShowMainQuestNotiDot()
    {
        MainQuestNotiDot.SetActive(true);
    }

    public void HideMainQuestNotiDot()
    {
        MainQuestNotiDot.SetActive(false);
    }

    public void ShowCompleteNotiDot()
    {
        CompleteNotiDot.SetActive(true);
    }

    public void HideCompleteNotiDot()
    {
        CompleteNotiDot.SetActive(false);
    }
}
