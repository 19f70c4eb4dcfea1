using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;

// Icons of the rewards a content may give.
public static class RewardIconProcedure
{
    // One icon for each item the drop sets may drop (each item once, in the drop sets' order); the other icons are emptied.
    public static void InitIconsWithDropSets(StandardIconDefaultHolders holders, List<ItemDropSetSpec> dropSets)
    {
        var itemIds = new List<int>();
        foreach (ItemDropSetSpec dropSet in dropSets)
        {
            if (dropSet == null)
            {
                continue;
            }

            foreach (int itemId in dropSet.baseItemIdList)
            {
                if (itemId != ItemGenBaseSpec.InvalidIndex && !itemIds.Contains(itemId))
                {
                    itemIds.Add(itemId);
                }
            }
        }

        List<StandardIconHandler> icons = holders.Icons;
        for (int i = 0; i < icons.Count; i++)
        {
            ItemGenBaseSpec spec = i < itemIds.Count ? GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemIds[i]) : null;
            if (spec == null)
            {
                icons[i].ClearAndShowBaseBackgroundImage();
                continue;
            }

            icons[i].UpdateFrom(spec, true);
        }
    }
}
