/*
 * Drives the option-fix panel for the item chosen for modification. Init shows the item's icon and
 * main stat, binds one stat row per valid option, and creates a fixed-flag array sized to the
 * item's option slots. Stat rows report fix and cancel events back here. Those events update the
 * flags, recompute the gold cost shown in two places, and enable or disable every row's fix button
 * so that at least one option stays unfixed. Clear resets the display and removes the row handlers
 * that Init adds. The target selection window reads Item and OptionFixInfo when work starts.
 */
using System.Linq;
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class UiWinModifyItemOptionFixControl : MonoBehaviour
{
    public bool[] OptionFixInfo { get; private set; }
    public ItemInstance Item { get; private set; }

    public StandardIconDefaultHolder TargetItemIcon;
    public UILabel MainStat;
    public UiModifyItemOptionStat[] Stats;

    public CheckCost GoldCost;
    public CheckCost GoldCostOnButton;

    private ItemGenModifySpec modifySpec;
    /// <summary>
    /// Counts the true entries in OptionFixInfo, recomputed on every read.
    /// </summary>
    private int optionFixedCount
    {
        get
        {
            return OptionFixInfo.Where(x => x == true).Count();
        }
    }

    public void Clear()
    {
        TargetItemIcon.Icon.ClearAndShowBaseBackgroundImage();
        SetGoldCost(0);
        ClearStats();
        MainStat.text = ConstString.UI_Blacksmith_SelectTarget;

        for (int i = 0; i < Stats.Length; ++i)
        {
            Stats[i].OnOptionFixed -= OnOptionFixed;
            Stats[i].OnOptionFixCanceled -= OnOptionFixCanceled;
        }
    }

    public void Init(ItemInstance item, ItemGenModifySpec spec)
    {
        Item = item;
        modifySpec = spec;
        TargetItemIcon.Icon.UpdateFrom(item);
        OptionFixInfo = new bool[item.Options.Length];
        SetTotalCost();
        SetMainStat();
        InitStats();
    }

    private void SetMainStat()
    {
        var valueType = Item.BaseSpec.MainValueType;
        var uiName = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(valueType));
        MainStat.text = uiName + "  +" + valueType.GetValueStringForUI(Item.MainValue);
    }

    private void SetGoldCost(int gold)
    {
        GoldCost.SetAmount(gold);
        GoldCostOnButton.SetAmount(gold);
    }

    private void InitStats()
    {
        for (int i = 0; i < Stats.Length; ++i)
        {
            Stats[i].OnOptionFixed += OnOptionFixed;
            Stats[i].OnOptionFixCanceled += OnOptionFixCanceled;
        }

        int statCount = 0;
        // Rows are packed: only slots holding a valid option take a row, so Stats[statCount] may
        // show option slot i with statCount below i; leftover rows are cleared after the loop.
        for (int i = 0; i < Item.Options.Length; ++i)
        {
            if (Item.Options[i] != ItemGenOptionSpec.InvalidOptionIndex)
            {
                Stats[statCount].Init(Item, i, modifySpec);

                statCount++;

                // The flags are still all false at this point, so this only triggers when
                // OptionCount is 1 or less.
                if (optionFixedCount >= Item.OptionCount - 1) DisableFixButtonsByCountLimit();
            }
        }

        for (int i = statCount; i < Stats.Length; ++i)
        {
            Stats[i].Clear();
        }
    }

    private void ClearStats()
    {
        for (int i = 0; i < Stats.Length; ++i)
        {
            Stats[i].Clear();
        }
    }

    private void DisableFixButtonsByCountLimit()
    {
        for (int i = 0; i < Stats.Length; ++i)
        {
            Stats[i].DisableFixButtonByCountLimit();
        }
    }

    private void EnableFixButtonsBlockedByCountLimit()
    {
        for (int i = 0; i < Stats.Length; ++i)
        {
            Stats[i].EnableFixButton();
        }
    }

    public void OnOptionFixed(int index)
    {
        OptionFixInfo[index] = true;
        SetTotalCost();
        // Example: with 3 options, the second fix makes the count 2, which is >= 2, so every fix
        // button is disabled and one option stays free.
        if (optionFixedCount >= Item.OptionCount - 1) DisableFixButtonsByCountLimit();
    }

    public void OnOptionFixCanceled(int index)
    {
        // This check runs before the flag is cleared, while the count still equals the limit. It
        // re-enables the buttons exactly when the count is about to drop below the limit.
        if (optionFixedCount >= Item.OptionCount - 1) EnableFixButtonsBlockedByCountLimit();
        OptionFixInfo[index] = false;
        SetTotalCost();
    }

    private void SetTotalCost()
    {
        var totalCost = GetTotalCost(optionFixedCount, modifySpec);
        SetGoldCost(totalCost);
    }

    /// <summary>
    /// Fix costs stack per tier: with two fixed options the cost is Cost + FixCost1 + FixCost2.
    /// </summary>
    private int GetTotalCost(int optionCount, ItemGenModifySpec modifySpec)
    {
        switch (optionCount)
        {
            case 0:
                return modifySpec.Cost;
            case 1:
                return modifySpec.Cost + modifySpec.FixCost1;
            case 2:
                return modifySpec.Cost + modifySpec.FixCost1 + modifySpec.FixCost2;
            case 3:
                return modifySpec.Cost + modifySpec.FixCost1 + modifySpec.FixCost2 + modifySpec.FixCost3;
            default:
                return 0;
        }
    }
}
