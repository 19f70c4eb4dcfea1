/*
 * Window where the player picks ores to reinforce an item and confirms. Create stores the target
 * and runs Init. Init fills the title and labels, lets WinPopUpItemReinforceInfo build the
 * material slots and preview, and makes a new ItemReinforceServerControl. Confirming checks the
 * level cap and the selection, then hands the chosen materials to the server control. When the
 * reply arrives, Init runs again so the window shows the new level with the selections cleared.
 */
using UnityEngine;
using System;
using System.Linq;

using Inn.Network.API.Definitions.ItemGen;

public class WinPopUpItemReinforceSelection : UiWindow
{
    public UILabel TitleText;
    public UILabel ConfirmButtonLabel;
    public UILabel CancelButtonLabel;
    public WinPopUpItemReinforceInfo ReinforceInfo;
    public StandardIconDefaultHolder ItemIcon;
    private ItemInstance targetItem;
    private int oldLevel;
	public UILabel SelectableOreLabel;
    private ItemReinforceServerControl serverControl;

    public static WinPopUpItemReinforceSelection Create(ItemInstance target)
    {
        WinPopUpItemReinforceSelection window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Reinforce/WinPopUpReinforce") as WinPopUpItemReinforceSelection;
        window.targetItem = target;
        window.oldLevel = target.ReinforceLevel;
        window.Init();
        window.Show();
        return window;
    }

    /// <summary>
    /// Init runs on creation and again after each server reply, so the labels, material slots and
    /// server control are rebuilt every time.
    /// </summary>
    void Init()
    {
        int reinforce = targetItem.ReinforceLevel;
        if (reinforce > 0)
        {
            this.TitleText.text = string.Format("Lv.{0} {1} +{2}", targetItem.ReinforceLevel, GameInstance.Instance.ItemNameLangSpec.FindByName(targetItem.BaseSpec.UiNameId, targetItem), reinforce);
        }
        else
        {
            this.TitleText.text = string.Format("Lv.{0} {1}", targetItem.ReinforceLevel, GameInstance.Instance.ItemNameLangSpec.FindByName(targetItem.BaseSpec.UiNameId, targetItem));
        }
        this.SelectableOreLabel.text = ConstString.UI_Blacksmith_SelectableOre;
        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;

        ItemIcon.Icon.UpdateFrom(targetItem);
        ReinforceInfo.Init(targetItem);

        serverControl = new ItemReinforceServerControl();
    }

	/// <summary>
	/// Simply forwards to the confirm handler, so both entry points apply the same checks.
	/// </summary>
	public void ConditionCheckSuccessHandler()
	{
		this.OnClickedConfirmButton();
    }

    public void OnClickedConfirmButton()
    {
        // 10 is the reinforce cap used throughout this window and its preview.
        if (targetItem.ReinforceLevel >= 10)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_Reinforce_MaxReinforceLevelItem);
            return;
        }

        // An empty dictionary means no ore count is above zero, because the info panel drops
        // entries that fall back to zero.
        if (ReinforceInfo.GetUsedMaterials().Count <= 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_ReinforceOreNotSelected);
            return;
        }
        serverControl.SendReinforceRequest(targetItem, ReinforceInfo.GetUsedMaterials(), OnServerResponseReached);
    }

	/// <summary>
	/// This re-runs Init against the item that the server control has already updated.
	/// </summary>
	private void OnServerResponseReached()
	{
		Init();
	}

    public void CloseWindow()
    {
        MainUiConnector.Instance.WindowStack.CloseTopWindow();
    }

    /// <summary>
    /// A refresh reopen closes the window once the item has reached the cap, since there is nothing
    /// left to reinforce.
    /// </summary>
    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);

		if (isByRefresh)
		{
			if (targetItem.ReinforceLevel >= 10)
			{
				this.CloseWindow();
				return;
			}
		}
    }
}
