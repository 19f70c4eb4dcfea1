using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// The explorations under way: which party explores which region, until it comes back with its rewards.
/// </summary>
public class ExplorationManager
{
    private List<ExplorationInfo> explorations = new List<ExplorationInfo>();

    public void LoadFromServer(AccountInfo info)
    {
        explorations.Clear();
        if (info.PartiesInExploration == null)
        {
            return;
        }

        foreach (var exploration in info.PartiesInExploration)
        {
            AddExploration(exploration);
        }
    }

    private void AddExploration(ExplorationInfo exploration)
    {
        explorations.Add(exploration);

        var heroManager = GameInstance.Instance.PlayerData.HeroManager;
        foreach (var heroID in exploration.PartyMembers)
        {
            heroManager.FindById(heroID).OwnerPartyID = exploration.InstanceID;
        }
    }

    private void RemoveExploration(ExplorationInfo exploration)
    {
        explorations.Remove(exploration);

        var heroManager = GameInstance.Instance.PlayerData.HeroManager;
        foreach (var heroID in exploration.PartyMembers)
        {
            heroManager.FindById(heroID).OwnerPartyID = 0;
        }
    }

    /// <summary>
    /// The exploration under way in a region (null when none)
    /// </summary>
    public ExplorationInfo FindDungeonPartyInfo(int explorationIndex)
    {
        return explorations.Find(x => x.ExplorationIndex == explorationIndex);
    }

    /// <summary>
    /// The server started an exploration: its party leaves (pushParty shows it going) and its gold is paid.
    /// </summary>
    public IEnumerator StartExploration(ExplorationInfo exploration, IEnumerator pushParty)
    {
        AddExploration(exploration);

        if (exploration.UsedGold > 0)
        {
            AccountProcedure.Pay(CostType.Gold, exploration.UsedGold);
        }

        if (pushParty != null)
        {
            yield return GameInstance.Instance.StartCoroutine(pushParty);
        }
    }

    public void CancelExploration(long explorationID)
    {
        var exploration = explorations.Find(x => x.InstanceID == explorationID);
        if (exploration != null)
        {
            RemoveExploration(exploration);
        }
    }

    /// <summary>
    /// The exploration is over: its party is free, its rewards are taken and the result is shown.
    /// After the result the party comes back (returnParty), or, on a retry, sets out to the same region again (pushParty).
    /// </summary>
    public void FinishExplorationAndShowResultWindow(long explorationID, ExplorationResultInfo result, IEnumerator returnParty, IEnumerator pushParty)
    {
        var exploration = explorations.Find(x => x.InstanceID == explorationID);
        if (exploration == null)
        {
            return;
        }

        RemoveExploration(exploration);

        if (result.EarnedPlayerExp > 0)
        {
            GameInstance.Instance.PlayerData.AccountData.AddPlayerExp(result.EarnedPlayerExp);
        }

        if (result.RewardItems != null)
        {
            foreach (ItemInfo itemInfo in result.RewardItems)
            {
                GameInstance.Instance.PlayerData.InventoryData.AddItem(itemInfo.Unpack(), true);
            }
        }

        string message = ConstString.UI_ExplorationResultInfoTitleText + "\n";
        if (CommonCalculator.IsEmptyOrNoneString(result.FoundGuerrillaStageUniqueName))
        {
            message += ConstString.UI_ExplorationNoGuerrillaText;
        }
        else
        {
            var guerrillaSpec = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName(result.FoundGuerrillaStageUniqueName);
            string stageName = GameInstance.Instance.StageNameGuerrillaLangSpec.FindByName(guerrillaSpec.UiStageNameId);
            message += string.Format(ConstString.UI_ExplorationNewGuerrillaTextFormat, stageName);
        }

        var spec = GameInstance.Instance.ExplorationSpec.GetSpec(exploration.ExplorationIndex);
        var partyMembers = exploration.PartyMembers;
        UiWinSimpleConfirm.CreateB1(message, () =>
            {
                GameInstance.Instance.StartCoroutine(returnParty);
                UiWinPopUpExplorationReady.Create(spec, pushParty, partyMembers);
            },
            () =>
            {
                GameInstance.Instance.StartCoroutine(returnParty);
            });
    }
}
