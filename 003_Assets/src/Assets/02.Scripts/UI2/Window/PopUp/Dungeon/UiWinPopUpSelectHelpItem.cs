/*
 * Popup for choosing one consumable of a given subcategory. Init labels the window and shows the
 * passed-in item's description, if there is one. It builds the inventory list filtered to the
 * subcategory and preselects the first entry with the same base spec. Taps toggle a single
 * selection and long presses open the item's detail popup. Confirm hands the selected base spec to
 * the caller's callback, or null when nothing is chosen, and then closes.
 */
using System;
using Assets._02.Scripts.Game.Common.ConstStrings;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Common;
using Inn.Common.Ui.WindowDepth;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class UiWinPopUpSelectHelpItem : UiWindow
{
    public UILabel TitleLabel;

    public StandardIconDefaultHolder PotionIcon;
    public UILabel PotionName;
    public UILabel PotionDesc;

    public UILabel DivideBarLabel;

    public UILabel NoCandidateLabel;

    public InventoryControllerConsumable ConsumableController;

    public UILabel CancelButtonText;
    public UILabel ConfirmButtonText;

    Action<ItemGenBaseSpec> onSelectedCallback;

    /// <summary>
    /// The icon context currently checked in the list; null means nothing is selected.
    /// </summary>
    InventoryIconContext<ItemInstance> selectedItemCtx;
    ItemInstance selectedItem;
    PassiveSkillSpec pSkillSpec;

    /// <summary>
    /// Guards the preselect loop so that only the first matching list entry is selected.
    /// </summary>
    bool isPotionSelected;

    public static UiWinPopUpSelectHelpItem Create(Action<ItemGenBaseSpec> onSelected, ItemSubCategory subCategory, ItemInstance item)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Dungeon/WinPopUpSelectHelpItem") as UiWinPopUpSelectHelpItem;
        window.Init(onSelected, subCategory, item);
        window.Show();
        return window;
    }

    void Init(Action<ItemGenBaseSpec> onSelected, ItemSubCategory subCategory, ItemInstance item)
    {
        this.onSelectedCallback = onSelected;
        this.selectedItem = item;

        this.isPotionSelected = false;

        this.TitleLabel.text = ConstString.UI_PotionTitle;

        this.DivideBarLabel.text = ConstString.UI_AvailablePotionList;

        this.CancelButtonText.text = ConstString.Cancel;
        this.ConfirmButtonText.text = ConstString.Confirm;

        if (item == null)
        {
            this.PotionName.text = string.Empty;
            this.PotionDesc.text = ConstString.UI_PotionSelectAvailable;
        }
        else
        {
            // The description uses the item's passive skill at level 0.
            this.pSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(item.BaseSpec.HasPassiveID, 0);
            this.PotionName.text = GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item);
            this.PotionDesc.text = GameInstance.Instance.StatNameSpec.GetStringOfPassiveSkill(pSkillSpec, true);
        }

        // The filter is attached before CreateListContents so only items of the requested
        // subcategory are listed; the click handler is attached afterwards.
        this.ConsumableController.Filter += (filteredItem) => (filteredItem.BaseSpec.ItemSubCategory == subCategory);
        this.ConsumableController.CreateListContents(false, false);
        this.ConsumableController.Clicked += ItemSelected;
        this.CheckEmptyCandidate();

        if (this.selectedItem != null)
        {
            foreach(var itemCtx in ConsumableController.IconDataList)
            {
                // The match is by BaseSpec rather than by instance, so the first listed entry
                // whose spec equals the passed item's is the one checked.
                if(itemCtx.TargetData.BaseSpec == this.selectedItem.BaseSpec && isPotionSelected == false)
                {
                    this.selectedItemCtx = itemCtx;
                    SelectItem(this.selectedItemCtx);
                    this.isPotionSelected = true;
                }
            }
        }
    }

    void CheckEmptyCandidate()
    {
        if (this.ConsumableController.IconDataList.Length <= 0)
        {
            this.NoCandidateLabel.text = ConstString.UI_EmptyEnhancementPotion;
        }
        else
        {
            this.NoCandidateLabel.text = string.Empty;
        }
    }

    void ItemSelected(InventoryIconContext<ItemInstance> itemCtx, bool isLongPress)
    {
        if (itemCtx == null || itemCtx.TargetData == null)
        {
            return;
        }

        if (isLongPress)
        {
            UiWinPopUpConsumableDetail.Create(itemCtx.TargetData);
        }
        else
        {
            // Tapping the selected entry again only deselects it. Tapping another entry clears the
            // old one first, so at most one stays checked.
            if (this.selectedItemCtx == itemCtx)
            {
                this.DeselectItem();
            }
            else
            {
                this.DeselectItem();
                this.SelectItem(itemCtx);
            }
        }
    }

    void DeselectItem()
    {
        if (this.selectedItemCtx != null)
        {
            this.selectedItemCtx.IsChecked = false;
            this.selectedItemCtx.IsButtonColorActive = true;
            this.selectedItemCtx = null;
            this.PotionName.text = string.Empty;
            this.PotionDesc.text = string.Empty;
        }

        // The preview icon is reset even when nothing was selected.
        this.PotionIcon.Icon.ClearAndShowBaseBackgroundImage();
    }

    void SelectItem(InventoryIconContext<ItemInstance> itemCtx)
    {
        this.selectedItemCtx = itemCtx;
        // Checked is set and the button colour is turned off; DeselectItem restores both.
        this.selectedItemCtx.IsChecked = true;
        this.selectedItemCtx.IsButtonColorActive = false;

        var item = this.selectedItemCtx.TargetData.BaseSpec;
        this.pSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(item.HasPassiveID, 0);

        this.PotionName.text = GameInstance.Instance.ItemNameLangSpec.FindByName(item.UiNameId);
        this.PotionDesc.text = GameInstance.Instance.StatNameSpec.GetStringOfPassiveSkill(this.pSkillSpec, true);
        this.PotionIcon.Icon.UpdateFrom(this.selectedItemCtx.TargetData, true);
        // The preview icon's click handler is cleared after it is drawn.
        this.PotionIcon.Icon.SetClickHandler(null);
    }

    public void Confirm()
    {
        ItemGenBaseSpec itemSpec = null;

        // With no selection the callback receives null, so callers must handle that case.
        if(selectedItemCtx != null)
        {
            itemSpec = this.selectedItemCtx.TargetData.BaseSpec;
        }

        onSelectedCallback(itemSpec);

        this.OnButtonClicked_Base_Close();
    }
}
