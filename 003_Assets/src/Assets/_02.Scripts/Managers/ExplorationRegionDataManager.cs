/*
 * Each load clears the set before copying the server's list, so regions unlocked only locally are
 * dropped, and a null list leaves none. UnlockRegion adds locally; the set ignores a repeated
 * index.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;

/// <summary>
/// The exploration regions the player has unlocked (by exploration index).
/// </summary>
public class ExplorationRegionDataManager
{
    private HashSet<int> unlockedRegions = new HashSet<int>();

    public void LoadFromServer(AccountInfo info)
    {
        unlockedRegions.Clear();
        if (info.UnlockedExplorationRegions != null)
        {
            unlockedRegions.UnionWith(info.UnlockedExplorationRegions);
        }
    }

    public bool IsUnlocked(int explorationIndex)
    {
        return unlockedRegions.Contains(explorationIndex);
    }

    public void UnlockRegion(int explorationIndex)
    {
        unlockedRegions.Add(explorationIndex);
    }
}
