/*
 * Lets the player choose an ad reward type, then watch an ad and claim the reward. Create pushes
 * the window onto the window stack. Init fills each row from the advertise specs and preselects
 * the first row. Confirm runs the ok handler, hides the window and shows a Unity ad. When the ad
 * finishes, it sends a GachaAds request for the selected type and applies the response locally:
 * currency is added to the account, and an item is shown in a detail popup and added to the
 * inventory.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UIWinPopUpAdsGacha : UiWindow
{
    public UILabel TitleLabel;

    public UILabel MessageLabel;

    public UILabel CancelButtonLabel;

    public UILabel ConfirmButtonLabel;

    public System.Collections.Generic.List<UIAdsGachaListItem> GachaItemList;

    public CallbackDelegate OkHandler;

    public CallbackDelegate CancelHandler;

    /// <summary>
    /// Init preselects the first row, so confirm always has a selection as long as the list has at
    /// least one row.
    /// </summary>
    private UIAdsGachaListItem selectedItem;

    public static UIWinPopUpAdsGacha Create(CallbackDelegate okHandler = null, CallbackDelegate cancelHandler = null)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/WinPopUpAdsGacha") as UIWinPopUpAdsGacha;
        window.Init(okHandler, cancelHandler);
        window.Show();

        return window;
    }

    private void Init(CallbackDelegate okHandler, CallbackDelegate cancelHandler)
    {
        this.selectedItem = null;
        this.OkHandler = okHandler;
        this.CancelHandler = cancelHandler;

        this.TitleLabel.text = ConstString.UI_SelectAdsRewardTitle;
        this.ConfirmButtonLabel.text = ConstString.Confirm;
        this.CancelButtonLabel.text = ConstString.Cancel;
        this.MessageLabel.text = ConstString.UI_SelectAdsRewardMsg;

        // Rows are matched to specs by position plus one: rows 0, 1 and 2 get spec indexes 1, 2
        // and 3.
        for (int i = 0; i < this.GachaItemList.Count; i++)
        {
            var spec = GameInstance.Instance.AdvertiseSpecManager.FindSpecByIndex(i + 1);
            this.GachaItemList[i].Init(spec);
        }

        OnGachaListClicked(this.GachaItemList[0]);
    }

    /// <summary>
    /// Turns on the marker of the clicked row and turns off every other row's marker, so exactly
    /// one row appears selected.
    /// </summary>
    public void OnGachaListClicked(UIAdsGachaListItem item)
    {
        item.SelectedIcon.SetActive(true);
        foreach (var i in this.GachaItemList)
        {
            if (i == item)
                continue;

            i.SelectedIcon.SetActive(false);
        }

        this.selectedItem = item;
    }

    public void OnCancelClicked()
    {
        if (this.CancelHandler != null)
            this.CancelHandler();

        Hide();
    }

    /// <summary>
    /// The ok handler runs before the window hides and before the ad plays, so it learns nothing
    /// about the ad or the reward.
    /// </summary>
    public void OnConfirmClicked()
    {
        if (this.OkHandler != null)
            this.OkHandler();

        Hide();

        // The selected row is read inside the ad callback after Hide, so the request uses whatever
        // selection the window still holds at that moment.
        UnityAdsProcedure.ShowUnityAdvertisement(false, () =>
        {
            GameInstance.Instance.Network.Advertisement.GachaAds(this.selectedItem.RewardType, (response) =>
            {
                // Gem, gold and stamina add the received amount to the account and then show the
                // gained-amount window. An item is unpacked, shown in an equipment or consumable
                // popup depending on its category, then added to the inventory. Any other type is
                // ignored.
                switch (response.ReceivedType)
                {
                    case CostType.Gem:
                        AccountProcedure.IncreaseGem(response.ReceivedAmount);
                        WinAmountOfGoodsGained.CreateGem(ConstString.UI_SellItem_Result, response.ReceivedAmount, null);
                        break;
                    case CostType.Gold:
                        AccountProcedure.IncreaseGold(response.ReceivedAmount);
                        WinAmountOfGoodsGained.CreateGold(ConstString.UI_SellItem_Result, response.ReceivedAmount, null);
                        break;
                    case CostType.Stamina:
                        AccountProcedure.IncreaseStamina(response.ReceivedAmount);
                        WinAmountOfGoodsGained.CreateStamina(ConstString.UI_SellItem_Result, response.ReceivedAmount, null);
                        break;
                    case CostType.Item:
                        var itemInstance = response.NewItem.Unpack();

                        if (itemInstance.BaseSpec.ItemCategory == ItemCategory.Equipment)
                        {
                            UiWinPopUpEquipDetail.Create(itemInstance);
                        }
                        else
                        {
                            UiWinPopUpConsumableDetail.Create(itemInstance);
                        }

                        GameInstance.Instance.PlayerData.InventoryData.AddItem(itemInstance, true);
                        break;
                }
            }
            );
        });
    }

    public delegate void CallbackDelegate();
}
