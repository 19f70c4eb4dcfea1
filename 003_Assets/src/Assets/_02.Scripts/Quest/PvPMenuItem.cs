/*
 * Animates one item of a menu that fans out upward. InitializePosition computes the item's resting
 * spot and draw depth and makes it invisible. ShowAndAnimation fades the item in while sliding it
 * from the origin to that spot, and HideAndAnimation fades it out while sliding it back. Later
 * items take longer to travel, so the fan unfolds in a stagger.
 */
using Assets._02.Scripts.System;
using UnityEngine;

public class PvPMenuItem : MonoBehaviour
{
	public UISprite BackgroundSprite;
	public UILabel DisplayNameLabel;
	public UISprite MainQuestPoint;
	public UISprite BetaSprite;

	private Vector3 position;
	private int itemIndex;
	private int itemLength;
	private float animationTime = 0.5f;
	private readonly MultipleTweenHelper tweenHelper = new MultipleTweenHelper();

	public void ShowAndAnimation()
	{
		tweenHelper.KillAll();
		this.transform.localPosition = new Vector3(0, 0, 0);
		ChangeAlphaWithoutKillTween(1);
		// Travel time scales with the item's place in the list: index 1 of 4 gives 2/4 = 0.5, so
		// 0.25 s. InitializePosition must run first; before it, itemLength is 0 and this is a
		// float division by zero.
		float animationCoefficent = (float)(itemIndex + 1) / itemLength; //애니메이션 계수 조금씩 곱해서 재생.
		tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(this.transform, animationTime * animationCoefficent,
			new Holoville.HOTween.TweenParms().Prop("localPosition", position)));
	}

	public void HideAndAnimation()
	{
		tweenHelper.KillAll();
		float animationCoefficent = (float)(itemIndex + 1) / itemLength; //애니메이션 계수 조금씩 곱해서 재생.
		ChangeAlphaWithoutKillTween(0);
		tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(this.transform, animationTime * animationCoefficent,
			new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0, 0))));
	}

	/// <summary>
	/// Adds tweens without killing existing ones, so both callers run KillAll first.
	/// </summary>
	private void ChangeAlphaWithoutKillTween(float alpha)
	{
		tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(DisplayNameLabel, animationTime,
			new Holoville.HOTween.TweenParms().Prop("alpha", alpha)));
		tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(BackgroundSprite, animationTime,
			new Holoville.HOTween.TweenParms().Prop("alpha", alpha)));
		if (MainQuestPoint != null)
		{
			tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(MainQuestPoint, animationTime,
				new Holoville.HOTween.TweenParms().Prop("alpha", alpha)));
		}

		if (BetaSprite != null)
		{
			tweenHelper.AddTweener(Holoville.HOTween.HOTween.To(BetaSprite, animationTime,
				new Holoville.HOTween.TweenParms().Prop("alpha", alpha)));
		}
	}

	public void InitializePosition(int index, int itemLength, int spacingHeight)
	{
		itemIndex = index;
		this.itemLength = itemLength;
		var atlasSpriteSize = BackgroundSprite.GetAtlasSprite();
		int height = 124; //생각보다 안그리면 atlasSpriteSize.outer.height; 가 0인경우가 생김
		int spriteHalfHeight = 124;

		// Example with spacingHeight 10 and index 2: 124 + 10 + 2 × 134 × 0.75 = 335.
		position = new Vector3(0, spriteHalfHeight + spacingHeight + itemIndex * (height + spacingHeight) * 0.75f, 0); //height간 height의 75% 지점에서 배치
		this.transform.localPosition = new Vector3(0, 0, 0);
		// Lower indices get higher depths, so they draw on top. With itemLength 4 and index 1, the
		// background is 30, the beta sprite 31, the label 32 and the quest point 33.
		BackgroundSprite.depth = (itemLength - index) * 10;
		DisplayNameLabel.depth = ((itemLength - index) * 10) + 2;
		if (BetaSprite != null)
		{
			BetaSprite.depth = ((itemLength - index) * 10) + 1;
		}
		if (MainQuestPoint != null)
		{
			MainQuestPoint.depth = ((itemLength - index) * 10) + 3;
		}
		SetInvisible();
	}

	private void SetInvisible()
	{
		DisplayNameLabel.alpha = 0;
		BackgroundSprite.alpha = 0;
		if (BetaSprite != null)
		{
			BetaSprite.alpha = 0;
		}
		if (MainQuestPoint != null)
		{
			MainQuestPoint.alpha = 0;
		}
	}
}
