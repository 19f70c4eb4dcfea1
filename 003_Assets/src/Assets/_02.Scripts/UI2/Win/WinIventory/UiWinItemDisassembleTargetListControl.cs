using System;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class UiWinItemDisassembleTargetListControl : MonoBehaviour
{
    public StandardIconDefaultHolders iconList;

    private List<ItemInstance> targetItems = new List<ItemInstance>();

    /// <summary>
    /// ItemIDs and Items build a new list or array on each call, so changing the result does not
    /// affect the selection.
    /// </summary>
    public List<long> ItemIDs => targetItems.Select(x => x.InstanceID).ToList();

    public ItemInstance[] Items => targetItems.ToArray();

    public void SetClickHandler(Action<StandardIconHandler, bool> callback)
    {
        iconList.SetClickHandler(callback);
    }

    public void AddItem(ItemInstance item)
    {
        targetItems.Add(item);
        RefreshIcons();
    }

    public bool HasItem(ItemInstance item)
    {
        return targetItems.Contains(item);
    }

    public void RemoveItem(ItemInstance item)
    {
        targetItems.Remove(item);
        RefreshIcons();
    }

    public int Count => targetItems.Count;

    public bool IsFull => (Count >= iconList.IconHolders.Count);

    /// <summary>
    /// Returns true if any item's rarity has an integer value of 3 or more, and false for an empty
    /// list.
    /// </summary>
    public bool HasExpensiveEquipment()
    {
        var first = targetItems.FirstOrDefault((ItemInstance r) => ((int)r.ItemRarity >= 3));
        return first != null;
    }

    /// <summary>
    /// Clears all icons, then fills slots 0 to Count-1 in list order. Slots beyond the item count
    /// stay cleared.
    /// </summary>
    private void RefreshIcons()
    {
        iconList.Clear();
        for (int i = 0; i < targetItems.Count; i++)
        {
            iconList.Icons[i].UpdateFrom(targetItems[i], false);
        }
    }

    public void Clear()
    {
        targetItems.Clear();
        RefreshIcons();
    }
}
