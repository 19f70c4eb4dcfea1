using System;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

public class UiWinItemReinforceSelectedItemControl : UnityEngine.MonoBehaviour
{
    public StandardIconDefaultHolder ItemIcon;

    public UILabel ReinforceLevelDescLabel;
    public GameObject ReinforceLevelGroup;
    public UILabel ReinforceLevelBefore;
    public UILabel ReinforceLevelAft;

    public UILabel MainStatDescLabel;
    public GameObject MainStatgroup;
    public UILabel MainStatBefore;
    public UILabel MainStatAft;

    public UILabel MaterialLabel;

    public UILabel SelectItemLabel;

    public InventoryIconContext<ItemInstance> ItemContext { get; private set; }

    /// <summary>
    /// Hides both comparison groups and their labels and shows the select-target prompt.
    /// </summary>
    public void Clear()
    {
        ItemIcon.Icon.ClearAndShowBaseBackgroundImage();
        ItemContext = null;

        ReinforceLevelDescLabel.gameObject.SetActive(false);
        ReinforceLevelGroup.SetActive(false);
        MainStatDescLabel.gameObject.SetActive(false);
        MainStatgroup.SetActive(false);

        SelectItemLabel.gameObject.SetActive(true);
        SelectItemLabel.text = ConstString.UI_Blacksmith_SelectTarget;
        MaterialLabel.text = ConstString.UI_RequiredMaterials_Small;
    }

    public void SetItem(InventoryIconContext<ItemInstance> itemContext)
    {
        ItemContext = itemContext;
        var item = itemContext.TargetData;
        ItemIcon.Icon.UpdateFrom(item);

        ReinforceLevelDescLabel.gameObject.SetActive(true);
        ReinforceLevelDescLabel.text = ConstString.UI_Balcksmith_ReinforceLevelLabel;
        ReinforceLevelGroup.SetActive(true);
        // Both labels show a plus sign. For example, an item at level 4 shows "+4" before and "+5"
        // after.
        ReinforceLevelBefore.text = string.Format("+{0}", item.ReinforceLevel);
        ReinforceLevelAft.text = string.Format("+{0}", item.ReinforceLevel + 1);

        MainStatDescLabel.gameObject.SetActive(true);
        MainStatDescLabel.text =
            StatProcedure.ConvertParamTypeToUiNameString(
                StatProcedure.ConvertToParamType(item.BaseSpec.MainValueType));
        MainStatgroup.SetActive(true);
        MainStatBefore.text = item.MainValue.ToString();
        // ItemGrade values are shown as a percentage with up to two decimals. For example, 0.125
        // is shown as "12.5%".
        if (item.BaseSpec.MainValueType == Inn.Network.API.Definitions.Types.ItemMainValueType.ItemGrade)
            MainStatBefore.text = item.MainValue.ToString("0.##%");

        // The preview copies the item into a fresh ItemInfo, raises its ReinforceLevel by one and
        // unpacks it. The main value is therefore derived by the same code as a real item, and the
        // selected item's own fields are not changed.
        ItemInfo info = new ItemInfo();
        item.CopyTo(info);
        info.ReinforceLevel += 1;
        ItemInstance iteminstance = ItemInstance.Unpack(info);

        MainStatAft.text = iteminstance.MainValue.ToString();
        if (item.BaseSpec.MainValueType == Inn.Network.API.Definitions.Types.ItemMainValueType.ItemGrade)
            MainStatAft.text = iteminstance.MainValue.ToString("0.##%");

        var mySpec = GameInstance.Instance.ItemGenSpec.GetReinforceSpec(item.ItemRarity, item.BaseSpec.ItemCategory, item.ReinforceLevel + 1);

        MaterialLabel.text = ConstString.UI_RequiredMaterials_Small;
        SelectItemLabel.gameObject.SetActive(false);
    }

    public void SetIconClickHandler(Action<StandardIconHandler, bool> clickHandler)
    {
        ItemIcon.Icon.SetClickHandler(clickHandler);
    }
}
