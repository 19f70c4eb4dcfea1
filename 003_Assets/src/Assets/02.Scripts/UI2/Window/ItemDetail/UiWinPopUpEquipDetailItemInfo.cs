/*
 * Fills the item summary panel of the equipment detail popup: the name with its reinforce suffix,
 * the main stat line, the icon, and one name/value row per valid generated option. UpdateFrom
 * starts from Clear, so rows left over from a previous item are blanked before new ones are
 * written. The main stat shows the exact value once the item has an inner grade, or else the
 * normal-to-maximum range for its reinforce level.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinPopUpEquipDetailItemInfo : MonoBehaviour
{
    public StandardIconDefaultHolder Icon;
    public UILabel MainStat;
    public UILabel ItemNameLabel;
    public UILabel[] StatNames;
    public UILabel[] StatValues;
    public UILabel EmptyOptionLabel;


    public void Clear()
    {
        Icon.Icon.ClearAndShowBaseBackgroundImage();
        ItemNameLabel.text = string.Empty;
        for (int i = 0; i < StatNames.Length; i++)
        {
            StatNames[i].text = string.Empty;
        }

        for (int i = 0; i < StatValues.Length; i++)
        {
            StatValues[i].text = string.Empty;
        }

        if (EmptyOptionLabel != null)
        {
            EmptyOptionLabel.gameObject.SetActive(false);
        }

        // This placeholder text stays until UpdateFrom replaces it through SetMainStat.
        MainStat.text = ConstString.UI_Blacksmith_SelectTarget;
    }

    public void UpdateFrom(ItemInstance item)
    {
        Clear();

        if (item.ReinforceLevel > 0)
        {
            // The arguments are swapped by position, so reinforce level 3 gives "<name> +3".
            ItemNameLabel.text = string.Format("{1} +{0}",
                item.ReinforceLevel,
                GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item));
        }
        else
        {
            ItemNameLabel.text = string.Format("{1}",
                item.ReinforceLevel,
                GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item));
        }

        SetMainStat(item);

        Icon.transform.gameObject.SetActive(true);
        Icon.Icon.EquipmentIconControl.HideEquippedFlag();
        Icon.Icon.UpdateFrom(item, false);

        var mainValueType = item.BaseSpec.MainValueType;
        string mainValueName = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(mainValueType));

        int index = 0;
        // Valid options are packed into consecutive rows while i keeps the option slot. For
        // example, Options [5, invalid, 9] fill rows 0 and 1 with values from OptionValues[0] and
        // OptionValues[2]. The label arrays need a row for every valid option.
        for (int i = 0; i < item.Options.Length; i++)
        {
            if (item.Options[i] == ItemGenOptionSpec.InvalidOptionIndex)
            {
                continue;
            }

            ItemGenOptionSpec optionSpec = GameInstance.Instance.ItemGenSpec.OptionMap[item.Options[i]];

            StatNames[index].text = GetStatNameText(optionSpec);
            StatValues[index].text = GetStatValueText(optionSpec, item, i);

            ++index;
        }

        // The no-option notice appears only when every slot is invalid and the panel has that
        // label assigned.
        if (index == 0 && EmptyOptionLabel != null)
        {
            EmptyOptionLabel.text = ConstString.UI_Blacksmith_ItemModify_NoOption;
            EmptyOptionLabel.gameObject.SetActive(true);
        }
    }

    void SetMainStat(ItemInstance item)
    {
        var mainValueType = item.BaseSpec.MainValueType;
        string mainValueName = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(mainValueType));

        // An item with an inner grade shows its own main value exactly. Without one, the line
        // shows the span between the Normal and Maximum grade values at the current reinforce
        // level, such as "<stat> +10 ~ +15".
        if (item.InnerGrade != ItemInnerGrade.None)
        {
            MainStat.text =
                mainValueName + "  +" + mainValueType.GetValueStringForUI(item.MainValue);
        }
        else
        {
            string normal =
                mainValueType.GetValueStringForUI(CommonCalculator.CalculateItemMainValue(item.BaseSpec, item.ReinforceLevel, ItemInnerGrade.Normal));
            string maximum =
                mainValueType.GetValueStringForUI(CommonCalculator.CalculateItemMainValue(item.BaseSpec, item.ReinforceLevel, ItemInnerGrade.Maximum));

            string baseFormat = "{0} +{1} ~ +{2}";


            MainStat.text = string.Format(baseFormat, mainValueName, normal, maximum);
        }
    }

    string GetStatNameText(ItemGenOptionSpec optionSpec)
    {
        string targetString = 
            string.Format("[Lv.{0}] {1}",
                optionSpec.UnlockLV + 1,
                GameInstance.Instance.StatNameSpec.FindByType(optionSpec.TargetParam));

        return targetString;
    }

    string GetStatValueText(ItemGenOptionSpec optionSpec, ItemInstance item, int optionIndex)
    {
        // optionIndex is the slot in item.Options, which indexes OptionValues in parallel.
        string valueString = "+" + optionSpec.GetValueStringForUI(item.OptionValues[optionIndex]);
        return valueString;
    }
}
