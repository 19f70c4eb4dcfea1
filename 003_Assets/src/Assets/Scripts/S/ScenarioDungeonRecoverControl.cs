/*
 * Reloads a scenario dungeon from a retry record and supplies two helpers that the other recover
 * controls share. One turns hero instance IDs into hired HeroData, and the other turns a help-item
 * index into an item spec.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;

public static class ScenarioDungeonRecoverControl
{
    public static void ReloadScenarioDungeon(RetryDungeonInfo info)
    {
        var heroes = GenHeroList(info.PartyMembers);
        var stage = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(info.TargetStageSpec) as Inn.Network.API.Definitions.Spec.Battle.Stage.ScenarioDungeonStageSpec;

        var helpItem = GenItemSpec(info.HelpItemUniqueIndex);
        // The party is recreated with the record's party ID and formation so the retry uses the
        // same setup as before.
        PartyData party = GameInstance.Instance.PlayerData.PartyManager.CreateParty(info.PartyID, Inn.Network.API.Definitions.Types.PartyType.Scenario, heroes, stage, formationID: info.FormID, helpItem: helpItem);
        UIWinPopUpDungeonScenarioPartyControl.DungeonEnter(party, false);
        GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.SetRecentlyEnteredScenarioDungeon(stage);
    }

    /// <summary>
    /// Keeps only heroes still hired, in ID order. For example, IDs 5, 9, 7 with hero 9 no longer
    /// hired give heroes 5 and 7. An empty ID list gives an empty list.
    /// </summary>
    public static List<HeroData> GenHeroList(List<long> ids)
    {
        List<HeroData> heroes = new List<HeroData>();

        for (int i = 0; i < ids.Count; i++)
        {
            var hero = GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes.FirstOrDefault(x => x.InstanceID == ids[i]);
            if (hero != null)
            {
                heroes.Add(hero);
            }
        }

        return heroes;
    }

    public static Inn.Network.API.Definitions.ItemGen.ItemGenBaseSpec GenItemSpec(int index)
    {
        // Index 0 means no help item; null is returned without a lookup and passed on to party
        // creation.
        if (index == 0)
        {
            return null;
        }

        var spec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(index);
        return spec;
    }
}
