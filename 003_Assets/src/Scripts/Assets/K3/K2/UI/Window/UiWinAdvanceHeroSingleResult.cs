/*
 * On Start, fills the fixed captions of the single-hero advance result. On disable or destroy, it
 * releases the detail-camera actor when DoPopActor is set.
 */
using Assets._02.Scripts.Util;
using Inn.Network.API.Definitions.HeroGen;
using UnityEngine;

public class UiWinAdvanceHeroSingleResult : MonoBehaviour
{
    // UI 라벨들
    public UILabel OldAdvanceLevelText;
    public UILabel NewAdvanceLevelText;
    public UILabel OldStatText;
    public UILabel NewStatText;
    public UILabel HeroName;
    public UILabel OldAdvanceLevel;
    public UILabel NewAdvanceLevel;
    public UILabel OldStat;
    public UILabel NewStat;

    bool DoPopActor = false;

    private void Start()
    {
        OldAdvanceLevelText.text = ConstString.UI_Gacha_ExAdvanceLevelText;
        NewAdvanceLevelText.text = ConstString.UI_Gacha_NowAdvanceLevelText;
        OldStatText.text = ConstString.UI_Gacha_TotalStatText;
        NewStatText.text = ConstString.UI_Gacha_TotalStatText;
    }

    private void OnDisable()
    {
        PopActor();
    }

    private void OnDestroy()
    {
        PopActor();
    }

    private void PopActor()
    {
        if (DoPopActor)
        {
            // The flag is reset first, so whichever of OnDisable and OnDestroy runs second does
            // not pop the actor again.
            DoPopActor = false;
            StopCoroutine("AddEffects");
            MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();
        }
    }
}
