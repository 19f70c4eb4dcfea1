/*
 * Shows one row of up to IconCountInRow consumable icons. Data.BuildFrom consumes items from the
 * front of a shared list into icon contexts. OnSetItemData binds a Data and pushes its contexts to
 * the icons. Check and button-color changes raised by each icon's handler are written back into
 * the matching context, which the icon's Update then reads.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Assets._02.Scripts.UI2.Win.WinIventory;

public class InventoryRowConsumable : BaseListItem
{
    public List<InventoryIconConsumable> Icons;

    public const int IconCountInRow = 5;

    /// <summary>
    /// Set by OnSetItemData; the status-change handlers read it, so they rely on data having been
    /// bound first.
    /// </summary>
    private InventoryRowConsumable.Data ConnectedData;

    #region Unity Event
    void Start()
    {
        for (int i = 0; i < Icons.Count; ++i)
        {
            InventoryIconConsumable ic = Icons[i];
            // Subscribed once in Start; the handlers look up contexts in whatever Data is bound at
            // the time of the event.
            ic.IconHandler.CheckControl.CheckStatusChanged += OnCheckStatusChanged;
            ic.IconHandler.ButtonColorStatusChanged += OnButtonColorStatusChanged;
        }
    }
    #endregion

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as InventoryRowConsumable.Data;
        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to InventoryRowConsumable.Data");
            return;
        }

        UpdateConsumableItemIcons();
    }

    #region Internal Utility
    /// <summary>
    /// Assumes Icons holds at least as many icons as the bound Data has contexts.
    /// </summary>
    public void UpdateConsumableItemIcons()
    {
        bool isTemporary = ConnectedData.IsTemporary;

        if (ConnectedData.IconDataList != null)
        {
            for (int i = 0; i < ConnectedData.IconDataList.Length; ++i)
            {
                Icons[i].IconHandler.gameObject.SetActive(true);

                Icons[i].UpdateFrom(ConnectedData.IconDataList[i]);
            }

            // Slots past the item count are cleared using the row's IsTemporary flag, so
            // over-capacity rows hide unused slots instead of showing empty ones.
            if (ConnectedData.IconDataList.Length < InventoryRowConsumable.IconCountInRow)
            {
                for (int i = ConnectedData.IconDataList.Length; i < Icons.Count; ++i)
                {
                    Icons[i].Clear(isTemporary);
                }
            }
        }
        else
        {
            for (int i = 0; i < Icons.Count; ++i)
            {
                Icons[i].Clear(false);
            }
        }
    }

    private void OnButtonColorStatusChanged(StandardIconHandler obj)
    {
        var allData = ConnectedData.IconDataList;
        if (allData == null) return;

        // Matches by item reference, so the first context holding the handler's current item
        // receives the new state.
        var data = allData.FirstOrDefault(x => (x != null) && (x.TargetData == obj.TargetItemData));
        if (data != null)
        {
            data.IsButtonColorActive = (obj.IsButtonColorActive);
        }
    }

    private void OnCheckStatusChanged(StandardIconHandler obj)
    {
        var allData = ConnectedData.IconDataList;
        if (allData == null) return;

        var data = allData.FirstOrDefault(x => (x != null) && (x.TargetData == obj.TargetItemData));
        if (data != null)
        {
            data.IsChecked = (obj.CheckControl.IsChecked);
        }
    }
    #endregion
    #region Data
    public class Data
    {
        public InventoryIconContext<ItemInstance>[] IconDataList { get; private set; }

        public List<ItemInstance> CheckedItemList__READONLY;

        public bool IsTemporary = false;

        /// <summary>
        /// Consumes from the front of fromList. With 7 items, the first call takes 5 and leaves 2;
        /// the next takes those 2 and empties the list.
        /// </summary>
        public void BuildFrom(List<ItemInstance> fromList, bool isTemporary)
        {
            if (fromList.Count <= IconCountInRow)
            {
                IconDataList = fromList.Select(x => { return new InventoryIconContext<ItemInstance>() { TargetData = x }; }).ToArray();
                fromList.Clear();
            }
            else
            {
                // Select is lazy, so Take ensures that only five contexts are created.
                IconDataList = fromList.Select(x => { return new InventoryIconContext<ItemInstance>() { TargetData = x }; }).Take(IconCountInRow).ToArray();
                fromList.RemoveRange(0, IconCountInRow);
            }

            this.IsTemporary = isTemporary;
        }
    }
    #endregion
}
