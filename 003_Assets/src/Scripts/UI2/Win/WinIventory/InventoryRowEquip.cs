/*
 * Shows one row of up to five equipment icons in a scrolling list. The controller fills Data
 * objects with BuildFrom, and the list view passes each one to OnSetItemData, which pushes
 * contexts into the icons, marks those in the shared checked list and clears unused slots. Check
 * and button-colour changes raised by an icon are written back into the matching context, so the
 * Data keeps the icon's state.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.UI2.Win.WinIventory;

public class InventoryRowEquip : BaseListItem
{
    public const int IconCountInRow = 5;
    public List<InventoryIconEquip> Icons;

    private Data ConnectedData;

    private void Start()
    {
        // This relies on each icon's Awake having already created its IconHandler.
        for (int i = 0; i < this.Icons.Count; i++)
        {
            var icon = this.Icons[i];
            icon.IconHandler.CheckControl.CheckStatusChanged += this.OnCheckStatusChanged;
            icon.IconHandler.ButtonColorStatusChanged += this.OnButtonColorStatusChanged;
        }
    }

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as Data;
        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to InventoryRowEquip.Data");
            return;
        }

        UpdateEquipIcons();
    }

    public void UpdateEquipIcons()
    {
        var isTemporary = ConnectedData.IsTemporary;


        // Padding rows are plain new Data() without BuildFrom, so IconDataList is null and every
        // slot is cleared as a visible empty frame.
        if (ConnectedData.IconDataList != null)
        {
            for (int i = 0; i < ConnectedData.IconDataList.Length; i++)
            {
                this.Icons[i].IconHandler.gameObject.SetActive(true);
                this.Icons[i].UpdateFrom(ConnectedData.IconDataList[i]);

                #region CHECK
                {
                    var equipItem = this.Icons[i].CurrentIconContext.TargetData;

                    // This only sets the checked state; a context whose item is not in the list
                    // keeps whatever IsChecked it already had.
                    if (ConnectedData.CheckedItemList__READONLY.Contains(equipItem))
                    {
                        this.Icons[i].CurrentIconContext.IsChecked = true;
                        this.Icons[i].CurrentIconContext.IsButtonColorActive = false;
                    }
                }
                #endregion
            }

            // Leftover slots follow the row's IsTemporary flag: temporary rows hide them, and
            // others show empty frames.
            if (ConnectedData.IconDataList.Length < IconCountInRow)
            {
                for (int i = ConnectedData.IconDataList.Length; i < this.Icons.Count; i++)
                {
                    this.Icons[i].Clear(isTemporary);
                }
            }
        }
        else
        {
            for (int i = 0; i < this.Icons.Count; i++)
            {
                this.Icons[i].Clear(false);
            }
        }
    }

    private void OnButtonColorStatusChanged(StandardIconHandler obj)
    {
        var targetContexts = this.ConnectedData.IconDataList;
        if (targetContexts == null)
            return;

        // The first context whose item is the same instance as the icon's is updated.
        var context = targetContexts.FirstOrDefault(x => x != null && x.TargetData == obj.TargetItemData);
        if (context != null)
            context.IsButtonColorActive = obj.IsButtonColorActive;
    }

    private void OnCheckStatusChanged(StandardIconHandler obj)
    {
        var targetContexts = this.ConnectedData.IconDataList;
        if (targetContexts == null)
            return;

        var context = targetContexts.FirstOrDefault(x => x != null && x.TargetData == obj.TargetItemData);
        if (context != null)
            context.IsChecked = obj.CheckControl.IsChecked;
    }

    public class Data
    {
        public List<ItemInstance> CheckedItemList__READONLY;
        public bool IsTemporary;

        public InventoryIconContext<ItemInstance>[] IconDataList { get; private set; }

        /// <summary>
        /// Consumes the front of fromList, which is shared with the caller's loop. Example: 12
        /// items yields 5 and leaves 7, then 5 and leaves 2, then 2 and empties the list.
        /// </summary>
        public void BuildFrom(List<ItemInstance> fromList, bool isTemporary)
        {
            if (fromList.Count <= 5)
            {
                this.IconDataList = fromList.Select(x => new InventoryIconContext<ItemInstance>
                {
                    TargetData = x
                }).ToArray();

                fromList.Clear();
            }
            else
            {
                this.IconDataList = fromList.Select(
                    x => new InventoryIconContext<ItemInstance>
                    {
                        TargetData = x
                    })
                    .Take(5).ToArray();

                fromList.RemoveRange(0, 5);
            }
            this.IsTemporary = isTemporary;
        }
    }
}
