/*
 * Opens a detail popup for one consumable item. Create pushes the window on the main UI's window
 * stack, resets its place and scale, stores the item, and then runs Init before Show, so Init
 * relies on targetItem being set first. Texts come from the item name language spec, looked up
 * together with the item. The count and the price are formatted with group separators.
 */
using UnityEngine;

// The detail of a consumable (misc) item: its icon, name, description, count, price, and where it drops and is used.
public class UiWinPopUpConsumableDetail : UiWindow
{
    public StandardIconDefaultHolder ItemIcon;
    public UILabel ItemNameLabel;
    public UILabel DescriptionLabel;
    public UILabel CountLabel;
    public UILabel ItemValueCostLabel;
    public UILabel LocationTitleLabel;
    public UILabel DropPlaceTitleLabel;
    public UILabel DropPlaceLabel;
    public UILabel UsePlaceTitleLabel;
    public UILabel UsePlaceLabel;

    ItemInstance targetItem;

    public static UiWinPopUpConsumableDetail Create(ItemInstance item)
    {
        // A null item returns null before any window is pushed.
        if (item == null)
        {
            return null;
        }

        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_PopUpConsumableDetail) as UiWinPopUpConsumableDetail;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.targetItem = item;

        window.Init();
        window.Show();

        return window;
    }

    void Init()
    {
        var spec = targetItem.BaseSpec;
        var itemNames = GameInstance.Instance.ItemNameLangSpec;

        ItemIcon.Icon.UpdateFrom(targetItem, true);
        ItemIcon.Icon.SetClickHandler(null);

        ItemNameLabel.text = itemNames.FindByName(spec.UiNameId, targetItem);
        DescriptionLabel.text = itemNames.FindByName(spec.UiDescriptionId, targetItem);
        // In an English culture, 1234567 shows as "1,234,567", and 0 shows as "0" because of the
        // final 0 in the format.
        CountLabel.text = targetItem.StackCount.ToString("#,##0");
        ItemValueCostLabel.text = targetItem.SellPrice.ToString("#,##0");

        LocationTitleLabel.text = ConstString.UI_ConsumableDetail_Location;
        DropPlaceTitleLabel.text = ConstString.UI_ConsumableDetail_DropPlace;
        // The drop and use places are keys looked up in the name spec, not texts shown as they
        // are.
        DropPlaceLabel.text = itemNames.FindByName(spec.DropPlace, targetItem);
        UsePlaceTitleLabel.text = ConstString.UI_ConsumableDetail_UsePlace;
        UsePlaceLabel.text = itemNames.FindByName(spec.UsePlace, targetItem);
    }

    public void OnClickedClose()
    {
        OnButtonClicked_Base_Close();
    }
}
