/*
 * Keeps the client-side item inventory in two lists: equipment and guardian items, each kept as
 * its own instance, and all other items, merged into stacks capped by the spec's MaxStack. AddItem
 * routes items by category. The misc path tops up the last matching stack, inserts overflow stacks
 * right after it, and re-sorts when the kind was absent, so the stacks of one kind stay
 * contiguous. Removal and counting scan that contiguous run and stop once it ends. Each misc add
 * or remove, and each equipment removal that finds a match, triggers the pub, advent and main
 * quest commission checks. Inventory capacity lives in the account data and is read or changed
 * here.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;
using System.Linq;
using Inn.Network.API.Definitions.Spec;

public class ItemInventoryData
{
    public List<ItemInstance> EquipItemList = new List<ItemInstance>();
    public List<ItemInstance> MiscItemList = new List<ItemInstance>();

    /// <summary>
    /// Appends the server's equipment and misc entries to the current lists without clearing them.
    /// It passes isNew false, so no new-item marks or mission counts are raised, then sorts the
    /// misc list once.
    /// </summary>
    public void LoadFromServer(AccountInfo info)
    {
        foreach (var item in info.EquipItemInventory)
        {
            this.AddItem(item.Value.Unpack(), false);
        }

        foreach (var item in info.MiscItemInventory)
        {
            this.AddItem(item.Value.Unpack(), false);
        }

        this.SortMiscItemList();
    }

    /// <summary>
    /// Clears only the misc list before re-adding. Each entry still goes through AddItem, so an
    /// equipment-category entry lands in EquipItemList.
    /// </summary>
    public void ResetMiscItemList(List<ItemInfo> itemsFromServer)
    {
        this.MiscItemList.Clear();
        for (int i = 0; i < itemsFromServer.Count; ++i)
        {
            AddItem(itemsFromServer[i].Unpack(), false);
        }
    }

    /// <summary>
    /// Equipment and Guardian items are appended unchanged, and everything else is merged into
    /// stacks. isNew only matters on the equipment path, where it records the instance ID as new
    /// and adds one to the equipment main-quest mission.
    /// </summary>
    public void AddItem(ItemInstance newItem, bool isNew)
    {
        var spec = newItem.BaseSpec;
        if (spec.ItemCategory == ItemCategory.Equipment || spec.ItemCategory == ItemCategory.Guardian)
        {
            this.EquipItemList.Add(newItem);
            if (isNew)
            {
                GameInstance.Instance.PlayerData.LocalStorage.NewEquipmentStorage.Add(newItem.InstanceID);
                GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.MainQuest_Equipment, 1);
            }
        }
        else
        {
            this.AddMiscItem(newItem);
        }
    }

    /// <summary>
    /// Builds a vanilla item for the base index, sets the given count and stacks it through the
    /// private overload.
    /// </summary>
    public void AddMiscItem(int itemBaseIndex, int count)
    {
        var newItem = GameInstance.Instance.ItemGenSpec.CreateVanillaItem(itemBaseIndex);
        newItem.SetStackCount(count);
        this.AddMiscItem(newItem);
    }

    /// <summary>
    /// Orders non-currency items before currency, then by UniqueIndex descending, then by
    /// StackCount descending. Within one kind the fullest stack therefore comes first and the
    /// partial one last; for example, stacks of 40 and 99 sort as 99 then 40.
    /// </summary>
    private void SortMiscItemList()
    {
        MiscItemList.Sort(
            (a, b) =>
            {
                var aType = (a.BaseSpec.ItemCategory == ItemCategory.Currency) ? 0 : 1;
                var bType = (b.BaseSpec.ItemCategory == ItemCategory.Currency) ? 0 : 1;

                // Returning 1 places a after b, so currency (type 0) ends up behind every other
                // category.
                if (aType < bType) return 1;
                if (aType > bType) return -1;

                if (a.BaseSpec.UniqueIndex < b.BaseSpec.UniqueIndex) return 1;
                if (a.BaseSpec.UniqueIndex > b.BaseSpec.UniqueIndex) return -1;

                if (a.StackCount < b.StackCount) return 1;
                if (a.StackCount > b.StackCount) return -1;

                return 0;
            }
            );
    }

    private void AddMiscItem(ItemInstance itemToAdd)
    {
        //먼저 같은 아이템이 있는지 확인하고 넣을 수 있으면 넣고 아니면 리턴
        int toAddCount = itemToAdd.StackCount;
        int maxStackCount = itemToAdd.BaseSpec.MaxStack;
        int firstIndex = -1;

        // Scans from the end to reach the last stack of this kind, which after sorting is the
        // smallest one. Only that single stack is topped up.
        for (int i = MiscItemList.Count - 1; i >= 0; i--)
        {
            var item = MiscItemList[i];
            if (item.BaseSpec.UniqueIndex == itemToAdd.BaseSpec.UniqueIndex)
            {
                var remain = maxStackCount - item.StackCount;
                // Example with MaxStack 99: the last stack holds 90 and 25 are added, so remain is
                // 9. The stack becomes 99, 16 are left over, and new stacks are inserted right
                // after it at i + 1.
                if (remain >= toAddCount)
                {
                    item.IncreaseStackCount(toAddCount);
                    toAddCount = 0;
                    firstIndex = i + 1;
                    break;
                }
                else
                {
                    item.IncreaseStackCount(remain);
                    toAddCount -= remain;
                    firstIndex = i + 1;
                    break;
                }
            }
        }
        bool needsSort = false;
        // When no stack of this kind exists, new stacks are appended at the end and the sort below
        // moves them into place.
        if (firstIndex == -1)
        {
            needsSort = true;
            firstIndex = MiscItemList.Count;
        }

        // Splits the remainder into full stacks plus one partial stack, each made by Pack then
        // Unpack with its count set. Example: 250 with MaxStack 99 inserts 99, 99, then 52 at
        // consecutive positions.
        while (toAddCount > 0)
        {
            if (toAddCount <= maxStackCount)
            {
                var newInstance2 = itemToAdd.Pack().Unpack();
                newInstance2.SetStackCount(toAddCount);
                MiscItemList.Insert(firstIndex, newInstance2);
                break;
            }
            var newInstance = itemToAdd.Pack().Unpack();
            newInstance.SetStackCount(maxStackCount);
            MiscItemList.Insert(firstIndex, newInstance);
            toAddCount -= maxStackCount;
            ++firstIndex;
        }
        if (needsSort)
        {
            this.SortMiscItemList();
        }

        PubRequestProcedure.CheckBaseCommission(itemToAdd.BaseItemIndex, itemToAdd.StackCount);
        AdventQuestProcedure.CheckBaseCommission(itemToAdd.BaseItemIndex, itemToAdd.StackCount);
        MainQuestProcedure.CheckBaseCommission(itemToAdd.BaseItemIndex, itemToAdd.StackCount);
    }

    /// <summary>
    /// Null is ignored. Equipment is matched with IsSameWith, only the first match is removed, and
    /// commissions are checked only when a match was found. Misc items are removed by base index
    /// and stack count, across as many stacks as needed.
    /// </summary>
    public void RemoveItem(ItemInstance instance)
    {
        if (instance == null)
            return;

        var spec = instance.BaseSpec;

        if (spec.ItemCategory == ItemCategory.Equipment || spec.ItemCategory == ItemCategory.Guardian)
        {
            for (int i = 0; i < this.EquipItemList.Count; i++)
            {
                if (EquipItemList[i].IsSameWith(instance))
                {
                    EquipItemList.RemoveAt(i);
                    PubRequestProcedure.CheckBaseCommission(instance.BaseItemIndex, instance.StackCount);
                    AdventQuestProcedure.CheckBaseCommission(instance.BaseItemIndex, instance.StackCount);
                    MainQuestProcedure.CheckBaseCommission(instance.BaseItemIndex, instance.StackCount);
                    break;
                }
            }
        }
        else
        {
            RemoveMiscItem(instance.BaseItemIndex, instance.StackCount);
        }
    }

    public ItemInstance FindEquipmentItem(long instanceId)
    {
        return EquipItemList.Find(x => x.InstanceID == instanceId);
    }

    /// <summary>
    /// Looks in the equipment list first, then in every hired hero's equipment slots, skipping
    /// empty slots. Returns null when neither place has the ID.
    /// </summary>
    public ItemInstance FindEquipmentItemWithHeroInventory(long instanceId)
    {
        var item = EquipItemList.FirstOrDefault(r => r.InstanceID == instanceId);
        if (item == null)
        {
            var allHeroes = GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes;
            item = allHeroes.SelectMany(r => r.Equipments).FirstOrDefault(r => r != null && r.InstanceID == instanceId);
        }
        return item;
    }

    /// <summary>
    /// Returns every stack of the kind in list order, or an empty list.
    /// </summary>
    public List<ItemInstance> FindMiscItems(int uniqueIndex)
    {
        List<ItemInstance> matchedItems = new List<ItemInstance>();
        for (int i = 0; i < this.MiscItemList.Count; i++)
        {
            if (MiscItemList[i].BaseSpec.UniqueIndex == uniqueIndex)
            {
                matchedItems.Add(MiscItemList[i]);
            }
        }
        return matchedItems;
    }

    /// <summary>
    /// Does nothing for the invalid index or a zero count, and the commission checks are skipped
    /// too.
    /// </summary>
    public void RemoveMiscItem(int uniqueIndex, int count)
    {
        if (uniqueIndex == ItemGenBaseSpec.InvalidIndex)
        {
            return;
        }
        else if (count == 0)
        {
            return;
        }

        int remainingCount = count;
        List<ItemInstance> toBeRemoved = new List<ItemInstance>();
        // Consumes stacks from the end of the kind's contiguous run. Example: with stacks of 99
        // and 40, removing 60 queues the 40 stack for removal (20 left) and lowers the 99 stack to
        // 79.
        for (int i = this.MiscItemList.Count - 1; i >= 0; i--)
        {
            var item = this.MiscItemList[i];
            if (item.BaseItemIndex != uniqueIndex)
            {
                // Once something has been consumed, reaching another kind means the run has ended.
                if (remainingCount != count)
                    break;
                continue;
            }
            // A stack larger than what is left is reduced in place. A stack equal to or smaller
            // than it is removed whole.
            if (item.StackCount > remainingCount)
            {
                item.DecreaseStackCount(remainingCount);
                remainingCount = 0;
                break;
            }
            remainingCount -= item.StackCount;

            toBeRemoved.Add(item);
        }

        for (int i = 0; i < toBeRemoved.Count; i++)
        {
            this.MiscItemList.Remove(toBeRemoved[i]);
        }

        // Stacks already consumed stay removed even when the kind ran short; only an error is
        // logged. The commission checks still receive the requested count.
        if (remainingCount > 0)
        {
            DebugLath.LogError(String.Format("Failed to remove item @{0}", uniqueIndex));
        }


        PubRequestProcedure.CheckBaseCommission(uniqueIndex, count);
        AdventQuestProcedure.CheckBaseCommission(uniqueIndex, count);
        MainQuestProcedure.CheckBaseCommission(uniqueIndex, count);
    }

    /// <summary>
    /// Sums the contiguous run of stacks for the index and stops at the first other kind after it.
    /// Returns 0 when the kind is absent.
    /// </summary>
    public int GetMiscItemTotalCount(int itemIndex)
    {
        int count = 0;

        for (int i = 0; i < this.MiscItemList.Count; ++i)
        {
            if (this.MiscItemList[i].BaseItemIndex == itemIndex)
            {
                count += this.MiscItemList[i].StackCount;
            }
            else if (count > 0)
                break;
        }

        return count;
    }

    /// <summary>
    /// True when the held count exceeds the account's slot count, for example 32 equipment items
    /// with a size of 30. Any other inventory type returns true.
    /// </summary>
    public bool IsUsingTemporarySlots(InventoryType type)
    {
        switch (type)
        {
            case InventoryType.Hero:
                return GameInstance.Instance.PlayerData.AccountData.HeroInventorySize < GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes.Count;
            case InventoryType.EquipItem:
                return GameInstance.Instance.PlayerData.AccountData.EquipItemInventorySize < EquipItemList.Count;
            case InventoryType.MiscItem:
                return GameInstance.Instance.PlayerData.AccountData.MiscItemInventorySize < MiscItemList.Count;
        }
        return true;
    }

    /// <summary>
    /// A size of 150 or more counts as maxed. An unlisted type reads as size 0 and returns false.
    /// </summary>
    public bool IsSizeMax(InventoryType type)
    {
        var currentSize = 0;
        switch (type)
        {
            case InventoryType.EquipItem:
                currentSize = GameInstance.Instance.PlayerData.AccountData.EquipItemInventorySize;
                break;
            case InventoryType.Hero:
                currentSize = GameInstance.Instance.PlayerData.AccountData.HeroInventorySize;
                break;
            case InventoryType.MiscItem:
                currentSize = GameInstance.Instance.PlayerData.AccountData.MiscItemInventorySize;
                break;
        }

        if (currentSize < 150)
            return false;

        return true;
    }

    /// <summary>
    /// Raises the locally held size for the type by 5. Other types are left unchanged.
    /// </summary>
    public void ExtendInventory(InventoryType type)
    {
        switch (type)
        {
            case InventoryType.EquipItem:
                GameInstance.Instance.PlayerData.AccountData.EquipItemInventorySize += 5;
                break;
            case InventoryType.Hero:
                GameInstance.Instance.PlayerData.AccountData.HeroInventorySize += 5;
                break;
            case InventoryType.MiscItem:
                GameInstance.Instance.PlayerData.AccountData.MiscItemInventorySize += 5;
                break;
        }
    }

    /// <summary>
    /// Overwrites the equipment size and rebuilds the equipment list, re-adding entries through
    /// AddItem with isNew false.
    /// </summary>
    public void RefreshEquipInventory(int invenSize, Dictionary<long, ItemInfo> items)
    {
        GameInstance.Instance.PlayerData.AccountData.EquipItemInventorySize = invenSize;
        EquipItemList.Clear();

        foreach (var item in items)
        {
            AddItem(item.Value.Unpack(), false);
        }
    }

    /// <summary>
    /// Does the same for the misc list. Stacks merge as they are re-added, and a sort runs whenever
    /// a kind is added for the first time.
    /// </summary>
    public void RefreshMiscInventory(int invenSize, Dictionary<long, ItemInfo> items)
    {
        GameInstance.Instance.PlayerData.AccountData.MiscItemInventorySize = invenSize;
        MiscItemList.Clear();

        foreach (var item in items)
        {
            AddItem(item.Value.Unpack(), false);
        }
    }
}
