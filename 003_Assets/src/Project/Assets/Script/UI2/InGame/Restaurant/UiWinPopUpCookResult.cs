/*
 * Popup shown after a cook job finishes. Create pushes the prefab, fills it through Init and shows
 * it. Init looks up the restaurant spec by the job's SpecIndex to get the cook-point reward, then
 * shows the item icon, the item's name with its stack count, and fixed labels.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinPopUpCookResult : UiWindow
{
    public StandardIconDefaultHolder ResultItemIcon;
    public UILabel MainTitleLabel;
    public UILabel ItemNameLabel;
    public UILabel MasteryIncreaseLabel;
    public UILabel ConfirmButtonLabel;
    public UILabel CookMasteryRewardLabel;

    RestaurantLabor resultWork;
    ItemInstance resultItem;

    public static UiWinPopUpCookResult Create(RestaurantLabor work, ItemInstance item)
    {
        UiWinPopUpCookResult window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Restaurant/WinPopUpCookResult") as UiWinPopUpCookResult;
        window.Init(work, item);
        window.Show();

        return window;
    }

    public void Init(RestaurantLabor work, ItemInstance item)
    {
        resultWork = work;
        resultItem = item;

        RestaurantSpec restaurantSpec = GameInstance.Instance.RestaurantSpecManager.FindByIndex(work.SpecIndex);
        // The format puts the color code ({1}) before the amount ({0}), so a reward of 1200 shows
        // +1,200 in blue, closed by [-].
        CookMasteryRewardLabel.text = string.Format("[{1}]+{0}[-]", restaurantSpec.RewardCookPoint.ToString("#,##0"), BBCodeProcedure.GetBBCode(BBCodeType.Blue));

        ResultItemIcon.Icon.UpdateFrom(resultItem.BaseSpec, true);
        ResultItemIcon.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);

        MainTitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        // The item is passed to the name lookup along with its UiNameId, and the name and
        // StackCount are the two arguments to the localized format.
        ItemNameLabel.text = string.Format(ConstString.UI_CookCompleteRewardItem, GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item), item.StackCount);
        MasteryIncreaseLabel.text = ConstString.UI_CookMasteryIncreased;
        ConfirmButtonLabel.text = ConstString.Confirm;
    }
}
