/*
 * Holds the runtime state of one item and converts it to and from the network ItemInfo record.
 * Unpack copies the stored fields, then Initialize looks up the base spec by BaseItemIndex and
 * derives MainValue, Price and RepairPrice from it. Pack and CopyTo write the stored fields back
 * and leave the derived ones out. ResetReinforceLevel reruns Initialize so the derived values
 * follow the new level. The stack count changes only through SetStackCount and the increase and
 * decrease methods, and all three ignore negative input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class ItemInstance
{
    public long InstanceID; // InstanceID
    public int BaseItemIndex; // 어떤 아이템이냐.
    public int ReinforceLevel; // 강화된 레벨
    private int stackCount; // 스택 카운트
    public int Price; // 판매가격
    public int RepairPrice; // 수리가격

    //작용값
    public float MainValue;

    public ItemGenBaseSpec BaseSpec;

    public long OwnerHeroInstanceId;
    public int EquippedSlotIndex;

    public int ReinforcePoint;
    public Inn.Network.API.Definitions.Types.ItemInnerGrade InnerGrade;

    // 수퍼 그랜드 슬램머 무기 퍼스널마크장착
    public string SuperGrandSlammerName; 

    public Rarity ItemRarity { get { return BaseSpec.Rarity; } }

    /// <summary>
    /// These are four option slots. A slot holding ItemGenOptionSpec.InvalidOptionIndex counts as
    /// empty in OptionCount.
    /// </summary>
    public int[] Options = new int[4];
    public float[] OptionValues = new float[4];
    public bool[] OptionFixed = new bool[4];

    public ItemInstance()
    {
    }

    // 다른 아이템에 합치는 과정을 마킹하는 용도.
    public bool IsModifying { get; private set; }

    public void ModifyBegin()
    {
        IsModifying = true;
    }

    public void ModifyDone()
    {
        IsModifying = false;
    }

    public int StackCount
    {
        get { return stackCount; }
    }

    public void SetStackCount(int value)
    {
        // Negative values are dropped and the old count is kept, while zero is accepted.
        if (value < 0)
            return;
        stackCount = value;
    }

    public int DecreaseStackCount(int delta)
    {
        // A negative delta is ignored rather than treated as an increase. A positive delta is not
        // clamped, so a count of 3 decreased by 5 leaves -2.
        if (delta < 0)
            return stackCount;

        stackCount -= delta;
        return stackCount;
    }

    public int IncreaseStackCount(int delta)
    {
        if (delta < 0)
            return stackCount;

        stackCount += delta;
        return stackCount;
    }

    public ItemInfo Pack()
    {
        var item = new ItemInfo();

        this.CopyTo(item);

        return item;
    }

    public static ItemInstance Unpack(ItemInfo packedItem)
    {
        var instanceId = packedItem.Id;
        var item = new ItemInstance { InstanceID = instanceId, BaseItemIndex = packedItem.BaseItemIndex };

        // ToArray builds new arrays, so later edits to this item do not reach the ItemInfo lists.
        item.Options = packedItem.Options.ToArray();
        item.OptionValues = packedItem.OptionValues.ToArray();
        item.OptionFixed = packedItem.OptionFixed.ToArray();
        item.ReinforceLevel = packedItem.ReinforceLevel;
        // This goes through SetStackCount, so a negative packed count leaves the new item's
        // stackCount at its default of zero.
        item.SetStackCount(packedItem.StackCount);
        item.IsModifying = packedItem.IsModifying;

        item.ReinforcePoint = packedItem.ReinforcePoint;
        item.InnerGrade = packedItem.InnerGrade;

        item.SuperGrandSlammerName = packedItem.SuperGrandSlammerName;

        // This must run after BaseItemIndex, ReinforceLevel and InnerGrade are set, because it
        // reads them to derive MainValue and the prices.
        item.Initialize();

        return item;
    }

    public void CopyTo(ItemInfo to)
    {
        to.Id = InstanceID;
        to.BaseItemIndex = BaseItemIndex;
        to.Options = Options.ToArray();
        to.OptionValues = OptionValues.ToArray();
        to.OptionFixed = OptionFixed.ToArray();
        to.ReinforceLevel = ReinforceLevel;
        to.StackCount = StackCount;
        to.ReinforcePoint = ReinforcePoint;
        to.InnerGrade = InnerGrade;
        to.SuperGrandSlammerName = SuperGrandSlammerName;
    }

    /// <summary>
    /// Places a value into a bit field. It returns the value masked and shifted left by shift, or 0
    /// with isSuccess false when the value exceeds mask. For example, value 5, mask 0xF and shift 8
    /// give 0x500.
    /// </summary>
    private long Check(int value, int mask, int shift, ref bool isSuccess)
    {
        isSuccess = true;
        if (value > mask)
        {
            isSuccess = false;
            return 0;
        }
        return (long)((value) & mask) << shift;
    }

    public bool HasOption { get { return OptionCount > 0; } }
    public int OptionCount
    {
        get
        {
            var count = 0;
            for (var i = 0; i < Options.Length; ++i)
            {
                if (Options[i] == ItemGenOptionSpec.InvalidOptionIndex)
                    continue;
                ++count;
            }
            return count;
        }
    }


    public int SellPrice
    {
        get { return Price; }
    }

    public bool IsSameWith(ItemInstance other)
    {
        // Weapons and armor match only by InstanceID. Every other category matches on
        // BaseItemIndex alone, so two separate items of the same base index compare as the same.
        if (BaseSpec.ItemCategory == ItemCategory.Weapon || BaseSpec.ItemCategory == ItemCategory.Armor)
        {
            if (other.InstanceID == InstanceID)
                return true;
        }
        else
        {
            return this.BaseItemIndex == other.BaseItemIndex;
        }
        return false;
    }

    public void Initialize()
    {
        BaseSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(BaseItemIndex);
        // An unknown index leaves BaseSpec null and keeps MainValue and the prices as they were.
        // ItemRarity and IsSameWith read BaseSpec, so they need a spec that was found.
        if (BaseSpec == null)
        {
            return;
        }

        // =============================
        // 여기부터 코드 내에서 세팅되는것들.
        // =============================


        MainValue = CommonCalculator.CalculateItemMainValue(BaseSpec, ReinforceLevel, InnerGrade);

        {
            Price = BaseSpec.Price;
            RepairPrice = Price;
        }

        // 강화로 인한 증가분.
        {
            // With this rate at zero, the multiplication leaves both prices equal to
            // BaseSpec.Price. For example, 100 becomes (int)(100 * 1) = 100.
            var additionalIncreaseRate = 0f;
            {
                Price = (int)(Price * (1 + additionalIncreaseRate));
                RepairPrice = (int)(RepairPrice * (1 + additionalIncreaseRate));
            }
        }
    }

    public void ResetReinforceLevel(int reinforceLevel, int reinforcePoint)
    {
        this.ReinforceLevel = reinforceLevel;
        this.ReinforcePoint = reinforcePoint;
        this.Initialize(); // MainValue를 갱신해주는 역할
    }
}

public static class ItemUnpackExtenstion
{
    /// <summary>
    /// This extension lets callers write info.Unpack(), and it forwards to ItemInstance.Unpack.
    /// </summary>
    public static ItemInstance Unpack(this ItemInfo packedItem)
    {
        return ItemInstance.Unpack(packedItem);
    }
}
