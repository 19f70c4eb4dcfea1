/*
 * Holds the reclassify target slot: the chosen item's icon, a preview icon and the description
 * group. ItemContext is the shown list entry and is null while the slot is empty. The reclassify
 * tab reads it to know what is selected and to toggle or replace it.
 */
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.Types;
using System;
using UnityEngine;

public class UiWinItemReclassifySelectedItemControl : MonoBehaviour
{
    public StandardIconDefaultHolder ItemIcon;
    public StandardIconDefaultHolder ResultIcon;
    public GameObject ModifyInfoGroup;
    public UILabel Description;
    public UILabel SelectItemLabel;

    public InventoryIconContext<ItemInstance> ItemContext { get; private set; }

    public void Clear()
    {
        this.ItemIcon.Icon.ClearAndShowBaseBackgroundImage();
        this.ItemContext = null;
        this.ResultIcon.Icon.ClearAndShowBaseBackgroundImage();
        // An empty slot hides the description group and shows the prompt label instead.
        this.ModifyInfoGroup.SetActive(false);
        this.SelectItemLabel.gameObject.SetActive(true);
        //g "재감정을 진행할 장비를 선택해 주세요."
        this.SelectItemLabel.text = ConstString.UI_Blacksmith_SelectTarget;
    }

    public void SetItem(InventoryIconContext<ItemInstance> itemContext)
    {
        this.ModifyInfoGroup.SetActive(true);
        this.ItemContext = itemContext;
        var itemData = itemContext.TargetData;
        this.ItemIcon.Icon.UpdateFrom(itemData);
        //g "재감정을 진행하는 경우, 장비의 모든 옵션은 최소치로 설정됩니다."
        this.Description.text = ConstString.UI_Blacksmith_ItemReclassifyDescription;
        this.SelectItemLabel.gameObject.SetActive(false);

        // The preview comes from a Pack/Unpack round trip of the item rather than from itemData
        // itself, and its inner grade is set to None before it is shown.
        var resultItem = ItemUnpackExtenstion.Unpack(itemData.Pack()); //g위에꺼 그대로 가져옴
        resultItem.InnerGrade = ItemInnerGrade.None;
        ResultIcon.Icon.UpdateFrom(resultItem);
    }

    public void SetIconClickHandler(Action<StandardIconHandler, bool> clickHandler)
    {
        // Only the item icon is given the handler here, not the preview icon.
        this.ItemIcon.Icon.SetClickHandler(clickHandler);
    }
}
