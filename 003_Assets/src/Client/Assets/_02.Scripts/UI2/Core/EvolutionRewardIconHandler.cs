/*
 * Pops up a single passive skill icon at a world position in the inn event view. ShowIcon creates
 * the icon under the inn event camera's target texture. Init fills it from the skill and level,
 * places it 260 units above the projected point, then over 0.5 s tweens it from half to full size
 * and 160 units higher. A one-second-delayed alpha tween to the alpha already set (1) completes
 * after 2.2 s and destroys the icon. Unlike the blacksmith reward icons, there is no stagger or
 * depth setting.
 */
using Holoville.HOTween;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class EvolutionRewardIconHandler : MonoBehaviour
{
    //================================================================
    // [Properties]
    //================================================================

    public StandardPassiveSkillIconDefaultHolder Icon;
    public UIWidget IconWidget;
    public GameObject Contents;


    //================================================================
    // [Methods]
    //================================================================

    public static void ShowIcon(PassiveSkillSpec skill, int skillLevel, Vector3 worldPos)
    {
        EvolutionRewardIconHandler inst = CommonProcedure.CreateInstance<EvolutionRewardIconHandler>("UI2/HeroEvolution/EvolutionRewardIcon");
        CommonProcedure.SetParent(GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventControlUI.CameraTargetTexture.gameObject, inst.gameObject);
        inst.Init(skill, skillLevel, worldPos);
    }

    void Init(PassiveSkillSpec skill, int skillLevel, Vector3 worldPos)
    {
        this.Icon.Icon.UpdateFrom(skill, skillLevel, false, true);
        gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        IconWidget.alpha = 1.0f;
        var endScale = Vector3.one;

        HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", endScale).Ease(EaseType.EaseOutQuad));

        // Projected with the overload that takes no camera, whereas the blacksmith icons pass the
        // inn event camera.
        var mainUiPosition = UiProcedure.WorldToMainRenderTextureRelative(worldPos);
        mainUiPosition.z = MainBaseUiPanel.Instance.transform.position.z;

        mainUiPosition.y += 260; // 몬스터가 사라져서 생기는 연출을 고려. 
        this.transform.localPosition = mainUiPosition;

        // 위쪽으로 움직이는 간단한 애니메이션
        mainUiPosition.y += 160; // 화소 단위로 움직일 것. 
        var endPosition = mainUiPosition;
        HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", endPosition).Ease(EaseType.Linear));

        HOTween.To(IconWidget, 1.2f, new TweenParms().Prop("alpha", 1.0f)
            .Ease(EaseType.EaseOutCubic)
            .Delay(1)
            .OnComplete(() => { this.OnAlphaAnimationCompleted(); }));
    }

    void OnAlphaAnimationCompleted()
    {
        DestroyObject(gameObject);
    }
}
