/*
 * Pops up one reward icon per item at a world position in the inn event view. ShowIcons creates
 * each icon and parents it under the inn event camera's target texture. Init fills the icon from
 * its item, places it on screen, and starts tweens that grow it from half size to full size and
 * lift it 160 units. A later alpha tween exists only to destroy the icon when it completes. Icons
 * start 0.1 s apart.
 */
using System.Collections.Generic;

using Holoville.HOTween;
using UnityEngine;

public class BlacksmithEventRewardIconHandler : MonoBehaviour
{
	//================================================================
	// [Properties]
	//================================================================

	public StandardIconDefaultHolder Icon;
	public UIWidget IconWidget;
	public GameObject Contents;


	//================================================================
	// [Methods]
	//================================================================

	public static float ShowIcons(List<ItemInstance> items, Vector3 worldPos)
	{
		for (int i = 0; i < items.Count; i++)
		{
		    BlacksmithEventRewardIconHandler inst = CommonProcedure.CreateInstance<BlacksmithEventRewardIconHandler>("UI2/BlacksmithEvent/BlacksmithEventRewardIcon");
            CommonProcedure.SetParent(GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventControlUI.CameraTargetTexture.gameObject, inst.gameObject);
		    // For 3 items the delays are 0, 0.1 and 0.2 and the depths are 300, 200 and 100, so
		    // earlier icons get a higher depth.
		    inst.Init(items[i], worldPos, i * 0.1f, (items.Count - i) * 100);
		}

	    // Returns the start delay of the last icon: 0.2 s for 3 items, or -0.1 for an empty list.
	    float delay = (items.Count - 1) * 0.1f;
	    return delay;
	}

    void Init(ItemInstance item, Vector3 worldPos, float delay, int uiDepth)
    {
        // Fixed offset applied to the given world point before it is projected.
        worldPos += new Vector3(0.2f, -0.1f, 0);

        this.Icon.Icon.EquipmentIconControl.HideEquippedFlag();
        this.Icon.Icon.UpdateFrom(item);
        this.Icon.Icon.RefreshDepth(uiDepth);
        gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        IconWidget.alpha = 1.0f;
        var endScale = Vector3.one;

        HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", endScale).Delay(delay).Ease(EaseType.EaseOutQuad));

        var cam = GameInstance.Instance.GlobalObjects.InnEventCameraControl.InnEventCamera;
        var mainUiPosition = UiProcedure.WorldToMainRenderTextureRelative(worldPos, cam);
        // Takes its z from the main UI panel.
        mainUiPosition.z = MainBaseUiPanel.Instance.transform.position.z;

        this.transform.localPosition = mainUiPosition;

        // 위쪽으로 움직이는 간단한 애니메이션
        mainUiPosition.y += 160;        // 화소 단위로 움직일 것. 
        var endPosition = mainUiPosition;
        HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", endPosition).Delay(delay).Ease(EaseType.Linear));

        // Alpha is already 1, so this tween changes nothing visible; it completes at delay + 2.2 s
        // and destroys the icon.
        HOTween.To(IconWidget, 1.2f, new TweenParms().Prop("alpha", 1.0f)
            .Ease(EaseType.EaseOutCubic)
            .Delay(1 + delay)
            .OnComplete(() => { this.OnAlphaAnimationCompleted(); }));
    }

    void OnAlphaAnimationCompleted()
    {
        DestroyObject(gameObject);
    }
}
