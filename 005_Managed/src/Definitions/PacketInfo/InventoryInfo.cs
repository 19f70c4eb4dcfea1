/*
 * Inventory payloads cover extending an inventory by type and selling equipment by instance id.
 * They also cover selling misc items by unique index with counts, and a refresh holding size plus
 * item and hero dictionaries keyed by long. The rest are results for issued misc items and money,
 * and equip or unequip requests for one hero.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class ExtendInventoryRequestInfo
    {
        public InventoryType TargetInventoryType;
    }

    public class SaleInventoryEquipItemsRequestInfo
    {
        public long[] EquipItemInstanceIdList;
    }

    /// <summary>
    /// Indices and counts travel as two separate int arrays rather than as pairs.
    /// </summary>
    public class SaleInventoryMiscItemsRequestInfo
    {
        public int[] MiscItemUniqueIndexList;
        public int[] MiscItemCountList;
    }

    public class InventoryRefreshResultInfo
    {
        public int InvenSize;
        public Dictionary<long, ItemInfo> ItemInventory;
        public Dictionary<long, HeroInfo> HeroInventory;
    }

    public class IssueMiscItemResult
    {
        public int BaseItemIndex { get; set; }
        public int Count { get; set; }
    }

    public class IssueMoneyResult
    {
        public MoneyTypes MoneyType { get; set; }
        public int Count { get; set; }
    }

    public class ItemEquipInfo
    {
        public long HeroID;
        public List<long> ItemIDs;
    }

    public class ItemUnequipInfo
    {
        public long HeroID;
        public int EquippedItemIndex;
        /// <summary>
        /// 락 상태일 경우에는 해제비용 100골드를 지불해야한다.
        /// </summary>
        public int UseGold;
    }
}
