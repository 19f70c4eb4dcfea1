/*
 * A popup for choosing a catalyst for a reclassify target. Create pushes the window and stores the
 * target along with a Pack/Unpack preview whose InnerGrade is None. Init then fills the labels,
 * lists only Catalyst items and resets the six odds rows. Clicks on a list entry or on the
 * catalyst slot toggle a single selected catalyst. It is kept in selectedCatalystIcon and mirrored
 * in the slot icon, name label and odds rows. Confirm hands the target, the catalyst's
 * BaseItemIndex and the caller's callback to UiWinPopUpSelectCatalystServerControl.
 */
using UnityEngine;
using Inn.Network.API.Definitions.Types;
using System.Linq;
using System;
using Assets._02.Scripts.UI2.Win.WinIventory;

public class UiWinPopUpSelectCatalyst : UiWindow
{
    public UILabel MainTitleLabel;
    public StandardIconDefaultHolder TargetItemIcon;
    public StandardIconDefaultHolder CatalystIcon;
    public UILabel CatalystTitleLabel;
    public UILabel EquipmentTitleLabel;
    public UILabel CatalystNameLabel;
    public CatalystPerformanceDescriptionItem[] CatalystPerformanceDescriptions;
    public InventoryControllerConsumable inventoryController;
    public UILabel CatalystListTitleLabel;
    public UILabel EmptyLabel;
    public UILabel CancelLabel;
    public UILabel ConfirmLabel;

    /// <summary>
    /// The preview is used for display only, and the server receives item itself.
    /// </summary>
    private ItemInstance itemToShow;
    private ItemInstance item;

    /// <summary>
    /// Holds the chosen catalyst's list entry, or null. Confirm refuses to proceed while it is
    /// null.
    /// </summary>
    private InventoryIconContext<ItemInstance> selectedCatalystIcon;
    /// <summary>
    /// Passed through to the server control unchanged when the player confirms.
    /// </summary>
    private Action callback;
    private UiWinPopUpSelectCatalystServerControl serverControl = new UiWinPopUpSelectCatalystServerControl();

    public static UiWinPopUpSelectCatalyst Create(ItemInstance item, Action callback)
    {
        // The prefab at this path must carry this component. Otherwise the cast yields null and
        // the assignments below throw.
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Reclassify/WinPopUpSelectCatalyst") as UiWinPopUpSelectCatalyst;
        window.item = item;
        window.itemToShow = ItemUnpackExtenstion.Unpack(item.Pack());
        window.itemToShow.InnerGrade = ItemInnerGrade.None;
        window.callback = callback;
        // The fields are set before Init, because Init reads itemToShow for the target icon.
        window.Init();
        window.Show();
        return window;
    }

    private void Init()
    {
        //g "촉매를 선택해 주세요"
        this.MainTitleLabel.text = ConstString.UI_Blacksmith_SelectCatalyst;

        this.TargetItemIcon.Icon.UpdateFrom(itemToShow);
        this.CatalystIcon.Icon.ClearAndShowBaseBackgroundImage();
        // Tapping the filled catalyst slot drops the selection, while a long press only opens the
        // detail popup. Taps on an empty slot are ignored.
        this.CatalystIcon.Icon.SetClickHandler((icon, isLongPress) =>
        {
            if (icon.TargetItemData != null)
            {
                if (isLongPress == true)
                {
                    UiWinPopUpConsumableDetail.Create(icon.TargetItemData);
                    return;
                }

                var targetIconContext = this.inventoryController.IconDataList.FirstOrDefault(x => x.TargetData == icon.TargetItemData);

                if (targetIconContext != null)
                {
                    this.DeselectItem(targetIconContext);
                }

                this.selectedCatalystIcon = null;
            }
        });

        // Init also runs on refresh, so any earlier selection is dropped here.
        this.selectedCatalystIcon = null;

        this.CatalystTitleLabel.text = ConstString.UI_Catalyst; //g "촉매"
        this.EquipmentTitleLabel.text = ConstString.UI_Equipment; //g "장비"
        this.CatalystNameLabel.text = ConstString.UI_Blacksmith_SelectCatalystDescription; //g "촉매를 선택해 주세요."
        this.CancelLabel.text = ConstString.Cancel; //g "취소"
        this.ConfirmLabel.text = ConstString.UI_Blacksmith_ConfirmReclassification; //g "재감정 진행"

        this.ClearCatalystPerformanceDescription();

        // The list is cleared before handlers and contents are added.
        this.inventoryController.Clear();

        this.inventoryController.Filter += this.FilterItem;
        this.inventoryController.Clicked += this.OnInventoryItemClicked;

        this.inventoryController.CreateListContents();
        this.CatalystListTitleLabel.text = ConstString.UI_Blacksmith_CatalystCandidates;

        if (this.inventoryController.IconDataList.Length == 0)
        {
            this.EmptyLabel.text = ConstString.UI_Blacksmith_NoCatalyst;
        }
        else
        {
            this.EmptyLabel.text = string.Empty;
        }
    }

    private bool FilterItem(ItemInstance itemInstance)
    {
        // Only items whose subcategory is Catalyst are listed.
        if (itemInstance.BaseSpec.ItemSubCategory == Inn.Network.API.Definitions.ItemGen.ItemSubCategory.Catalyst)
            return true;

        return false;
    }

    private void OnInventoryItemClicked(InventoryIconContext<ItemInstance> iconContext, bool isLongPress)
    {
        if (isLongPress == true)
        {
            UiWinPopUpConsumableDetail.Create(iconContext.TargetData);
            return;
        }

        if (iconContext != null)
        {
            // This works like the target toggle in the reclassify tab. Example: with catalyst X
            // chosen, clicking Y switches to Y, and clicking Y again leaves nothing chosen and the
            // slot reset.
            if (this.selectedCatalystIcon != null)
            {
                //g 1미만 선택상태인 것은 해체해두고 있는다.
                this.DeselectItem(selectedCatalystIcon);
                //g 선택상태인 것이 자기 자신이라면 선택해제 상태가 된다.
                if (this.selectedCatalystIcon.TargetData == iconContext.TargetData)
                {
                    this.selectedCatalystIcon = null;
                    return;
                }
            }

            if (iconContext.TargetData != null)
            {
                //g 현재 클릭한 아이를 선택한다.
                this.SelectItem(iconContext);
            }
        }
    }

    private void SelectItem(InventoryIconContext<ItemInstance> iconContext)
    {
        iconContext.IsChecked = true;
        iconContext.IsButtonColorActive = false;
        this.selectedCatalystIcon = iconContext;
        // The slot icon, the odds rows and the name label all switch to the clicked catalyst.
        this.CatalystIcon.Icon.UpdateFrom(iconContext.TargetData);
        this.SetCatalystPerformanceDescription(iconContext.TargetData);

        //g "강화석" 같은 이름 띄우기.
        this.CatalystNameLabel.text = GameInstance.Instance.ItemNameLangSpec.FindByName(iconContext.TargetData.BaseSpec.UiNameId);
    }

    private void DeselectItem(InventoryIconContext<ItemInstance> iconContext)
    {
        // Besides unchecking the entry, this empties the slot, resets the odds rows to "-" and
        // restores the prompt. It leaves selectedCatalystIcon for the caller to change.
        iconContext.IsChecked = false;
        iconContext.IsButtonColorActive = true;

        this.CatalystIcon.Icon.ClearAndShowBaseBackgroundImage();
        this.ClearCatalystPerformanceDescription();

        //g "촉매를 선택해 주세요."
        this.CatalystNameLabel.text = ConstString.UI_Blacksmith_SelectCatalystDescription;
    }

    private void ClearCatalystPerformanceDescription()
    {
        // Rows 0 to 5 stand for inner grades B down to G, so the array needs six entries in that
        // order. SetCatalystPerformanceDescription uses the same order.
        this.CatalystPerformanceDescriptions[0].Clear(ItemInnerGrade.B);
        this.CatalystPerformanceDescriptions[1].Clear(ItemInnerGrade.C);
        this.CatalystPerformanceDescriptions[2].Clear(ItemInnerGrade.D);
        this.CatalystPerformanceDescriptions[3].Clear(ItemInnerGrade.E);
        this.CatalystPerformanceDescriptions[4].Clear(ItemInnerGrade.F);
        this.CatalystPerformanceDescriptions[5].Clear(ItemInnerGrade.G);
    }

    private void SetCatalystPerformanceDescription(ItemInstance catalyst)
    {
        // Every row uses the one catalyst's rarity, so the six percentages are shares of a single
        // column total.
        this.CatalystPerformanceDescriptions[0].SetDescription(ItemInnerGrade.B, catalyst.BaseSpec.Rarity);
        this.CatalystPerformanceDescriptions[1].SetDescription(ItemInnerGrade.C, catalyst.BaseSpec.Rarity);
        this.CatalystPerformanceDescriptions[2].SetDescription(ItemInnerGrade.D, catalyst.BaseSpec.Rarity);
        this.CatalystPerformanceDescriptions[3].SetDescription(ItemInnerGrade.E, catalyst.BaseSpec.Rarity);
        this.CatalystPerformanceDescriptions[4].SetDescription(ItemInnerGrade.F, catalyst.BaseSpec.Rarity);
        this.CatalystPerformanceDescriptions[5].SetDescription(ItemInnerGrade.G, catalyst.BaseSpec.Rarity);
    }

    public void OnConfirmButtonClicked()
    {
        //g 선택된 촉매가 없을때,
        if (selectedCatalystIcon == null)
        {
            //g "촉매를 선택해 주세요."
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_SelectCatalystDescription);
            return;
        }

        // The server receives the target item, not the preview, together with the catalyst's
        // BaseItemIndex.
        this.serverControl.SendRequest(this.item, selectedCatalystIcon.TargetData.BaseItemIndex, this.callback);
    }

    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);

        // Only a refresh reopening rebuilds the popup through Init, since a first open already ran
        // Init inside Create.
        if (isByRefresh == true)
        {
            this.Init();
        }
    }
}
