/*
 * Shows one row of up to five hero icons in an inventory list and writes each icon's checked and
 * button-color state back into the row's data. The list hands OnSetItemData a Data object, and
 * UpdateHeroIcons shows one icon per entry and clears the rest. Start subscribes to each icon's
 * check and color events, and the handlers copy the new state into the matching context, so the
 * state survives when the row is bound again. Data.BuildFrom takes heroes off the front of a
 * shared list, five at a time, so repeated calls split one list into rows.
 */
using Assets._02.Scripts.UI2.Win.WinIventory;
using System.Linq;
using System.Collections.Generic;

public class InventoryRowHero : BaseListItem
{
    /// <summary>
    /// Row width. UpdateHeroIcons indexes Icons up to this count, so Icons must hold at least five
    /// entries.
    /// </summary>
    public const int IconCountInRow = 5;
    public List<InventoryIconHero> Icons;

    public Data ConnectedData;

    private void Start()
    {
        for (int i = 0; i < Icons.Count; i++)
        {
            var icon = Icons[i];
            icon.IconHandler.CheckControl.CheckStatusChanged += OnCheckStatusChanged;
            icon.IconHandler.ButtonColorStatusChanged += OnButtonColorStatusChanged;
        }
    }

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as Data;

        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to InventoryRowHero.Data");
            return;
        }

        UpdateHeroIcons();
    }

    public void UpdateHeroIcons()
    {
        var isTemporary = ConnectedData.IsTemporary;

        if (ConnectedData.IconHeroDataList != null)
        {
            for (int i = 0; i < ConnectedData.IconHeroDataList.Length; i++)
            {
                Icons[i].IconHandler.gameObject.SetActive(true);
                Icons[i].UpdateFrom(ConnectedData.IconHeroDataList[i]);
            }

            // Example: three heroes fill Icons[0] to Icons[2], and Icons[3] and Icons[4] are
            // cleared with the row's IsTemporary flag.
            if (ConnectedData.IconHeroDataList.Length < IconCountInRow)
            {
                for (int i = ConnectedData.IconHeroDataList.Length; i < IconCountInRow; i++)
                {
                    Icons[i].Clear(isTemporary);
                }
            }
        }
        else
        {
            // With no list, every icon is cleared with false, whatever IsTemporary holds.
            for (int i = 0; i < Icons.Count; i++)
            {
                Icons[i].Clear(false);
            }
        }
    }

    void OnButtonColorStatusChanged(StandardIconHandler obj)
    {
        var dataList = ConnectedData.IconHeroDataList;
        if (dataList == null)
            return;

        // Finds the first context whose TargetData equals the icon's hero, compared with ==. If no
        // context matches, nothing changes.
        var target = dataList.FirstOrDefault(x => x != null && x.TargetData == obj.HeroIconControl.TargetHeroData);
        if (target != null)
        {
            target.IsButtonColorActive = obj.IsButtonColorActive;
        }
    }

    void OnCheckStatusChanged(StandardIconHandler obj)
    {
        var dataList = ConnectedData.IconHeroDataList;
        if (dataList == null)
            return;

        var target = dataList.FirstOrDefault(x => x != null && x.TargetData == obj.HeroIconControl.TargetHeroData);

        if(target != null)
        {
            target.IsChecked = obj.CheckControl.IsChecked;
        }
    }

    public class Data
    {
        /// <summary>
        /// The setter is private, so only BuildFrom fills this array.
        /// </summary>
        public Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData>[] IconHeroDataList { get; private set; }
        public bool IsTemporary;
        public void BuildFrom(List<HeroData> fromList, bool isTemporary)
        {
            // Example: a list of 12 heroes yields 5 and leaves 7, then 5 leaving 2, then 2, and
            // that last call empties the list.
            if (fromList.Count <= IconCountInRow)
            {
                IconHeroDataList = fromList.Select(x => new Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData>()
                {
                    TargetData = x,
                }).ToArray();

                fromList.Clear();
            }
            else
            {
                IconHeroDataList = fromList.Select(x => new Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData>() {  TargetData = x }).Take(IconCountInRow).ToArray();
                fromList.RemoveRange(0, IconCountInRow);
            }

            IsTemporary = isTemporary;
        }
    }
}
