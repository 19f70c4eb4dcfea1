using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// Progress of the pub's commissions the player has taken (PubRequestDataManager), as MainQuestProcedure does for the main quest.
/// </summary>
public static class PubRequestProcedure
{
    // A stage was cleared
    public static void UpdateCommissionProgress(StageSpec stageSpec)
    {
        bool updated = false;
        foreach (var commission in RunningCommissions(PubRequestType.Acting))
        {
            var spec = commission.Spec.ActingSpec;
            if (spec == null)
            {
                continue;
            }

            switch (spec.MissionType)
            {
                // a given stage
                case PubRareRequestMissionType.BattleSpecific:
                    if (stageSpec.UniqueName == spec.MissionTarget)
                    {
                        updated |= IncreaseProgress(commission, spec);
                    }
                    break;
                // any battle
                case PubRareRequestMissionType.BattleNumber:
                    if (stageSpec.Type == StageType.Stage3)
                    {
                        updated |= IncreaseProgress(commission, spec);
                    }
                    break;
                // a boss
                case PubRareRequestMissionType.DefeatBoss:
                    if (stageSpec.Type == StageType.Stage5)
                    {
                        updated |= IncreaseProgress(commission, spec);
                    }
                    break;
            }
        }

        if (updated)
        {
            GameInstance.Instance.PlayerData.PubRequestDataManager.SetNewIcon();
        }
    }

    // Something of that kind was done in the inn
    public static void UpdateCommissionProgress(PubRareRequestMissionType type)
    {
        UpdateCommissionProgress(type, null);
    }

    // Something of that kind was done in the inn, on that target (a work's name)
    public static void UpdateCommissionProgress(PubRareRequestMissionType type, string workName)
    {
        bool updated = false;
        foreach (var commission in RunningCommissions(PubRequestType.Acting))
        {
            var spec = commission.Spec.ActingSpec;
            if (spec == null || spec.PlayType != PubRareRequestPlayType.Complicated || spec.MissionType != type)
            {
                continue;
            }

            if (workName != null && spec.MissionTarget != workName)
            {
                continue;
            }

            updated |= IncreaseProgress(commission, spec);
        }

        if (updated)
        {
            GameInstance.Instance.PlayerData.PubRequestDataManager.SetNewIcon();
        }
    }

    /// <summary>
    /// Items were added to the inventory: a commission collecting them may now be complete
    /// </summary>
    public static void CheckBaseCommission(int baseItemIndex, int stackCount)
    {
        foreach (var commission in RunningCommissions(PubRequestType.Collecting))
        {
            var spec = commission.Spec.CollectingSpec;
            if (spec != null && spec.ItemID.Contains(baseItemIndex))
            {
                GameInstance.Instance.PlayerData.PubRequestDataManager.SetNewIcon();
                return;
            }
        }
    }

    // The commissions taken and not yet completed, of that type
    private static List<PubRequest> RunningCommissions(PubRequestType type)
    {
        var commissions = GameInstance.Instance.PlayerData.PubRequestDataManager.CurrentCommissionList;
        if (commissions == null)
        {
            return new List<PubRequest>();
        }

        return commissions.FindAll(x => x.IsPurchased && !x.IsCompleted && !x.IsCanceled && x.Spec != null && x.Spec.RequestType == type);
    }

    private static bool IncreaseProgress(PubRequest commission, PubActingRequestSpec spec)
    {
        if (commission.CurrentProgress >= spec.ClearConditionNum)
        {
            return false;
        }

        commission.CurrentProgress++;
        return true;
    }
}
