/*
 * Shows a hero's bedroom buff icon and a tooltip with the minutes left, using a time control that
 * polls the buff and calls RemoveBuff once it ends, which also refreshes the stat panel.
 */
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

public class UIWinPopUpHeroDetailBedroomBuffInfo : MonoBehaviour
{
	public UISprite BedroomBuffIcon;
	public GameObject BedroomBuffTooltip;
	public UILabel BedroomBuffNameLabel;
	public UILabel BedroomBuffDescLabel;
	public Assets._02.Scripts.HeroManagement.CurrentBaseStatUpdater CurrentBaseStatUpdater;
	public UIWinPopUpHeroDetailClassInfo classInfo;

	private bool visibility;
	private HeroData targetHero;
	private UIWinPopUpHeroDetailBedroomBuffTimeControl remainTimeControl;

	public void Init(HeroData hero)
	{
		this.BedroomBuffNameLabel.text = ConstString.UI_BedroomBuff_Tooltip_Title;
		this.BedroomBuffDescLabel.text = string.Empty;

		// Must be set before the time control is built, since its constructor may call RemoveBuff,
		// which reads targetHero.
		this.targetHero = hero;

		this.TurnOffBedroomBuffToolTip();

		remainTimeControl = new UIWinPopUpHeroDetailBedroomBuffTimeControl(hero, this);
		if (remainTimeControl.HasBuff())
		{
			ShowBuffIcon();
		}
		else
		{
			HideBuffIcon();
		}
	}

	public void ShowBuffIcon()
	{
		this.BedroomBuffIcon.gameObject.SetActive(true);
	}

	private void HideBuffIcon()
	{
		this.BedroomBuffIcon.gameObject.SetActive(false);
	}

	public void RemoveBuff()
	{
		this.HideBuffIcon();

		this.CurrentBaseStatUpdater.UpdateForm(this.targetHero);

		this.TurnOffBedroomBuffToolTip();
	}

	public void ToggleBedroomBuffToolTip()
	{
		if (this.visibility)
		{
			this.TurnOffBedroomBuffToolTip();
		}
		else
		{
			this.TurnOnBedroomBuffToolTip();
		}
	}

	public void TurnOnBedroomBuffToolTip()
	{
		this.visibility = true;
		// The description takes RemainMinutes at this moment and is not rewritten while the
		// tooltip stays open.
		this.BedroomBuffTooltip.gameObject.SetActive(true);

		SetRemainTimeDescription();

		// Opening this tooltip closes the class tooltip.
		classInfo.TurnOffClassToolTip();
	}

	public void TurnOffBedroomBuffToolTip()
	{
		this.visibility = false;
		this.BedroomBuffTooltip.gameObject.SetActive(false);
	}

	private void SetRemainTimeDescription()
	{
		BedroomBuffDescLabel.text = string.Format(ConstString.UI_BedroomBuff_Tooltip_Description, remainTimeControl.RemainMinutes);
	}

	void OnDestroy()
	{
		// Cancels the pending once-a-second buff check.
		remainTimeControl.Finalize();
	}
}
