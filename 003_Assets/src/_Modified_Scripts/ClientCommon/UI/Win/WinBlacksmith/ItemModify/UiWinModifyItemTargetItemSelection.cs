/*
 * Window for choosing the single item to modify. Init restricts the equipment list to items whose
 * OwnerHeroInstanceId is 0 and that have options, wires list clicks and the preview icon, and
 * shows an empty message when nothing qualifies. Clicking an item toggles it as the only selection
 * and mirrors it in the detail panel, and clicking the preview icon clears it. Confirm requires a
 * selection and passes its item to OnConfirm subscribers before hiding.
 */
using System;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class UiWinModifyItemTargetItemSelection : UiWindow
{
    public UILabel TitleLabel;
    public UiWinPopUpEquipDetailItemInfo SelectedItemInfo;
    public UILabel CandidatesTitleLabel;
    public InventoryControllerEquip EquipListController;
    public UILabel ConfirmButtonLabel;
    public UILabel CancelButtonLabel;

    public event Action<ItemInstance> OnConfirm;
    private InventoryIconContext<ItemInstance> selectedItem;

    public static UiWinModifyItemTargetItemSelection Create()
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Modify/WinModifyItemOptionTargetItemSelection") as UiWinModifyItemTargetItemSelection;
        win.Init();
        win.Show();
        return win;
    }

    private void Init()
    {
        TitleLabel.text = ConstString.Equipment;
        SelectedItemInfo.Clear();
        SelectedItemInfo.Icon.Icon.SetClickHandler(OnTargetItemSelected);
        CandidatesTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetItemTitle;
        // The filter is attached before CreateListContents builds the list.
        EquipListController.Filter += ItemFilter;
        EquipListController.SetAutoStatusLabel();
        EquipListController.SetAutoBlindIcon();
        EquipListController.CreateListContents();
        EquipListController.Clicked += OnItemSelected;

        if (EquipListController.ListContents.GetDataLength() <= 0)
        {
            EquipListController.SetEmptyLabel(ConstString.UI_Blacksmith_ItemModify_TargetItemEmpty_Modified);
        }
        else
        {
            EquipListController.SetEmptyLabel(string.Empty);
        }

        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;
    }

    private bool ItemFilter(ItemInstance item)
    {
        if (item.OwnerHeroInstanceId == 0 &&
            item.HasOption)
        {
            return true;
        }

        return false;
    }

    private void OnItemSelected(InventoryIconContext<ItemInstance> icon, bool isLongPress)
    {
        if (icon == null || icon.TargetData == null) return;

        if (isLongPress)
        {
            UiWinPopUpEquipDetail.Create(icon.TargetData);
            return;
        }

        // Items that are already being modified cannot be picked.
        if (icon.TargetData.IsModifying) return;

        // Picking a different item unchecks the previous one first, so at most one stays checked;
        // clicking the current item again deselects it.
        if (selectedItem == null || selectedItem.TargetData != icon.TargetData)
        {
            if (selectedItem != null)
            {
                selectedItem.IsChecked = false;
                selectedItem.IsButtonColorActive = true;
            }

            selectedItem = icon;
            icon.IsChecked = true;
            icon.IsButtonColorActive = false;
            SelectedItemInfo.UpdateFrom(selectedItem.TargetData);
        }
        else
        {
            selectedItem = null;
            icon.IsChecked = false;
            icon.IsButtonColorActive = true;
            SelectedItemInfo.Clear();
        }
    }

    private void OnTargetItemSelected(StandardIconHandler icon, bool isLongPress)
    {
        // Does nothing while the preview is empty; a long press on it shows the detail popup.
        if (selectedItem == null) return;

        if (isLongPress)
        {
            UiWinPopUpEquipDetail.Create(icon.TargetItemData);
            return;
        }

        selectedItem.IsChecked = false;
        selectedItem.IsButtonColorActive = true;
        selectedItem = null;
        SelectedItemInfo.Clear();
    }

    public void OnConfirmButtonClicked()
    {
        if (selectedItem == null)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_SelectTarget);
            return;
        }

        // Subscribers get the item itself, and the window hides even when there is no subscriber.
        if (OnConfirm != null) OnConfirm(selectedItem.TargetData);
        Hide();
    }

    public void OnCancelButtonClicked()
    {
        Hide();
    }
}
