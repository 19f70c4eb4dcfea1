/*
 * Panel that lists an item's icon, name, main stat and option stats in paired name and value label
 * arrays. UpdateFrom always starts with Initialize, so nothing from a previously shown item
 * remains. It then writes the main stat into slot 0 and each displayable option into the next free
 * slot.
 */
using UnityEngine;
using System.Linq;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;

public class UIEquipmentStat : MonoBehaviour
{
    public StandardIconDefaultHolder Icon;
    public UILabel ItemNameLabel;
    public UILabel[] StatNameList;
    public UILabel[] StatValueList;

    public void HideEquippedStatus()
    {
        Icon.Icon.EquipmentIconControl.HideEquippedFlag();
    }

    /// <summary>
    /// Clears the icon and every name and value label. This lets the panel be reused, or left
    /// blank, without stale text.
    /// </summary>
    public void Initialize()
    {
        Icon.Icon.ClearAndShowBaseBackgroundImage();
        ItemNameLabel.text = string.Empty;
        for (int i = 0; i < StatNameList.Length; ++i)
        {
            StatNameList[i].text = string.Empty;
        }
        for (int i = 0; i < StatValueList.Length; ++i)
        {
            StatValueList[i].text = string.Empty;
        }
    }
    public void UpdateFrom(ItemInstance item)
    {
        Initialize();
        // A reinforced item gets a "+level" suffix, for example "Sword +3". Level 0 shows the bare
        // name.
        if (item.ReinforceLevel > 0)
        {
            ItemNameLabel.text = string.Format("{1} +{0}", item.ReinforceLevel, GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item));
        }
        else
        {
            ItemNameLabel.text = string.Format("{0}", GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item));
        }
        Icon.gameObject.SetActive(true);
        Icon.Icon.UpdateFrom(item);

        var pType = item.BaseSpec.MainValueType;
        var uiName = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(pType));
		// idx advances only when a row is actually written, so skipped options leave no blank
		// rows. Both arrays need at least one more slot than the number of options shown.
		int idx = 0;
		StatNameList[idx].text = uiName;
		StatValueList[idx++].text = pType.GetValueStringForUI(item.MainValue);

        // The loop runs once per option slot. A slot is skipped when the sorted copy holds 0 at
        // that position, when the id equals InvalidOptionIndex, or when no option spec is found.
        var options = item.Options.OrderByDescending(r => r).ToList();
        for (int i = 0; i < options.Count; i++)
        {
          
            if (options[i] != 0)
            {
                var optionId = item.Options[i];
                var optionValue = item.OptionValues[i];
                if (optionId == ItemGenOptionSpec.InvalidOptionIndex)
                {
                    continue;
                }
				ItemGenOptionSpec option = GameInstance.Instance.ItemGenSpec.FindOption(optionId);
				if (option == null)
				{
					continue;
				}

				StatNameList[idx].text = GameInstance.Instance.StatNameSpec.FindByType(option.TargetParam);
				StatValueList[idx++].text = option.GetValueStringForUI(optionValue);
            }
        }
    }
}
