/*
 * Tracks progress on the player's running advent quest as game events happen. Each public entry
 * point finds the running quest through RunningQuest and returns early unless the quest's type and
 * mission match the event. A matching rare-quest mission raises CurrentProgress on
 * AdventQuestDataManager by one, capped at the clear condition. Gathering orders store nothing and
 * only redraw the quest window if it is open.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// Progress of the advent quest the player has started (AdventQuestDataManager).
/// </summary>
public static class AdventQuestProcedure
{
    // A stage was cleared
    public static void UpdateCommissionProgress(StageSpec stageSpec)
    {
        var spec = RunningRareQuest();
        if (spec == null || spec.rareSpec.MissionType != AdventRareQuestMissionType.ClearDungeon)
        {
            return;
        }

        // The stage counts only if its UniqueName equals the mission target; clearing any other
        // stage leaves progress unchanged.
        if (spec.rareSpec.MissionTarget == stageSpec.UniqueName)
        {
            IncreaseProgress(spec);
        }
    }

    // Something of that kind was done in the inn
    public static void UpdateCommissionProgress(AdventRareQuestMissionType missionType)
    {
        var spec = RunningRareQuest();
        // A mission type other than the running quest's own is ignored, so one call advances at
        // most one quest by one.
        if (spec == null || spec.rareSpec.MissionType != missionType)
        {
            return;
        }

        IncreaseProgress(spec);
    }

    /// <summary>
    /// Items were added to the inventory: the quest gathering them shows the new counts
    /// </summary>
    public static void CheckBaseCommission(int baseItemIndex, int stackCount)
    {
        var spec = RunningQuest();
        if (spec == null || spec.RequestType != AdventQuestType.GatheringOrder || spec.baseSpec == null)
        {
            return;
        }

        // Nothing is stored here; only the open quest window is re-initialised, and only when the
        // added item is among the order's ItemID entries.
        if (spec.baseSpec.ItemID.Contains(baseItemIndex))
        {
            RefreshQuestWindow();
        }
    }

    // The quest started and not yet completed
    private static AdventQuestSpec RunningQuest()
    {
        var dataManager = GameInstance.Instance.PlayerData.AdventQuestDataManager;
        // Quest indices start at 1, so 0 or below means no quest has been started.
        if (dataManager.CurrentQuestIndex < 1)
        {
            return null;
        }

        return GameInstance.Instance.AdventQuestSpecManager.FindQuestByIndex(
            GameInstance.Instance.AdventSpecManager.AdventGroupID,
            dataManager.CurrentQuestIndex);
    }

    private static AdventQuestSpec RunningRareQuest()
    {
        var spec = RunningQuest();
        // A quest counts as rare only with type RareQuest and rare data present, so callers can
        // read rareSpec without another null check.
        if (spec == null || spec.RequestType != AdventQuestType.RareQuest || spec.rareSpec == null)
        {
            return null;
        }

        return spec;
    }

    private static void IncreaseProgress(AdventQuestSpec spec)
    {
        var dataManager = GameInstance.Instance.PlayerData.AdventQuestDataManager;
        // Progress stops at the clear condition: with ClearConditionNum 3 and CurrentProgress 3,
        // later events neither count nor refresh the window.
        if (dataManager.CurrentProgress >= spec.rareSpec.ClearConditionNum)
        {
            return;
        }

        dataManager.CurrentProgress++;
        RefreshQuestWindow();
    }

    private static void RefreshQuestWindow()
    {
        // FindObjectOfType finds only an active window; with none open, nothing is redrawn but the
        // stored progress is kept.
        var questPanel = Object.FindObjectOfType<UiWinPopUpAdventPrepare>();
        if (questPanel != null)
        {
            questPanel.Init();
        }
    }
}
