/*
 * Notification window that shows the outcome of an option modification. Create pushes the prefab
 * onto the window stack, fills it and shows it. Init writes the item name in blue with a result
 * suffix, then the icon, the main stat, the option rows and the blacksmith point reward from the
 * spec. Options that were not fixed before the work are drawn in blue with their status label
 * visible, while fixed ones are shown plain. The single button hides the window.
 */
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class UiWinModifyItemOptionResult : UiWindow
{
    public UILabel TitleLabel;
    public UILabel ItemNameLabel;
    public StandardIconDefaultHolder TargetItem;
    public UILabel MainStat;
    public UILabel[] StatNames;
    public UILabel[] StatValues;
    public UILabel[] OptionStatuses;
    public UILabel MasteryTitleLabel;
    public UILabel MasteryValue;
    public UILabel ButtonLabel;

    public static UiWinModifyItemOptionResult Create(ItemInstance item, bool[] oldOptionFixedInfo, ItemGenModifySpec spec)
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Modify/WinModifyItemOptionResult") as UiWinModifyItemOptionResult;
        win.Init(item, oldOptionFixedInfo, spec);
        win.Show();
        return win;
    }

    private void Init(ItemInstance item, bool[] oldOptionFixedInfo, ItemGenModifySpec spec)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        // The format arguments are name, suffix and colour code, so the colour tag {2} opens
        // before the name and [-] closes it before the suffix.
        ItemNameLabel.text = string.Format("[{2}]{0}[-] {1}",
            GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item),
            ConstString.UI_Blacksmith_ItemModify_ResultItemTitleSuffix,
            BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        TargetItem.Icon.UpdateFrom(item);
        SetMainStat(item);
        // Every row is reset to dashes first, so rows past the item's valid options keep "-" after
        // SetOptions fills the rest. The three label arrays are indexed together and must be at
        // least as long as StatNames.
        ClearOptions();
        SetOptions(item, oldOptionFixedInfo);
        MasteryTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_ResultMateryTitle;
        MasteryValue.text = BBCodeProcedure.SetBBCode(BBCodeType.Blue, "+" + spec.RewardBlacksmithPoint);
        ButtonLabel.text = ConstString.Confirm;
    }

    private void SetMainStat(ItemInstance item)
    {
        var valueType = item.BaseSpec.MainValueType;
        var uiName = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(valueType));
        MainStat.text = uiName + "  +" + valueType.GetValueStringForUI(item.MainValue);
    }

    private void SetOptions(ItemInstance item, bool[] oldOptionFixedInfo)
    {
        int count = 0;
        // The display row count advances only on valid options. oldOptionFixedInfo and
        // OptionValues are indexed by the raw slot i, matching how the fix control stores its
        // flags.
        for (int i = 0; i < item.Options.Length; ++i)
        {
            if (item.Options[i] != ItemGenOptionSpec.InvalidOptionIndex)
            {
                var optionSpec = GameInstance.Instance.ItemGenSpec.OptionMap[item.Options[i]];
                if (oldOptionFixedInfo[i] == false)
                {
                    StatNames[count].text = BBCodeProcedure.SetBBCode(BBCodeType.Blue, GetStatNameText(optionSpec));
                    StatValues[count].text = BBCodeProcedure.SetBBCode(BBCodeType.Blue, GetStatValueText(optionSpec, item, i));
                    OptionStatuses[count].gameObject.SetActive(true);
                }
                else
                {
                    StatNames[count].text = GetStatNameText(optionSpec);
                    StatValues[count].text = GetStatValueText(optionSpec, item, i);
                    OptionStatuses[count].gameObject.SetActive(false);
                }

                count++;
            }
        }
    }

    private string GetStatNameText(ItemGenOptionSpec optionSpec)
    {
        // UnlockLV is shown one-based: an UnlockLV of 0 is displayed as [Lv.1].
        var text = string.Format("[Lv.{0}] {1}", optionSpec.UnlockLV + 1, GameInstance.Instance.StatNameSpec.FindByType(optionSpec.TargetParam));
        return text;
    }

    private string GetStatValueText(ItemGenOptionSpec optionSpec, ItemInstance item, int optionIndex)
    {
        var text = "+" + optionSpec.GetValueStringForUI(item.OptionValues[optionIndex]);
        return text;
    }

    private void ClearOptions()
    {
        for (int i = 0; i < StatNames.Length; ++i)
        {
            StatNames[i].text = "-";
            StatValues[i].text = "-";
            OptionStatuses[i].gameObject.SetActive(false);
        }
    }

    public void OnButtonClicked()
    {
        Hide();
    }
}
