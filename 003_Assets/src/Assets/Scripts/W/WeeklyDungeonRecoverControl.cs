/*
 * Rebuilds a weekly dungeon run from a retry record, in the same pattern as the other recover
 * controls. It takes heroes from member IDs, finds the stage by name and creates a Weekly party
 * with the saved ID, formation and help item. It then enters through the daily party window and
 * records the run as the latest daily dungeon.
 */
using Inn.Network.API.Definitions.PacketInfo;

public static class WeeklyDungeonRecoverControl
{
    public static void ReloadWeeklyDungeon(RetryDungeonInfo info)
    {
        var heroes = ScenarioDungeonRecoverControl.GenHeroList(info.PartyMembers);
        var stage = GameInstance.Instance.WeeklyDungeonStageSpec.FindByName(info.TargetStageSpec) as Inn.Network.API.Definitions.Spec.Battle.
                Stage.WeeklyDungeonStageSpec;
        var helpItem = ScenarioDungeonRecoverControl.GenItemSpec(info.HelpItemUniqueIndex);
        PartyData party = GameInstance.Instance.PlayerData.PartyManager.CreateParty(info.PartyID, Inn.Network.API.Definitions.Types.PartyType.Weekly, heroes,
                stage, formationID: info.FormID, helpItem: helpItem);
        UIWinPopUpDungeonDailyPartyControl.DungeonEnter(party);
        GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.SetRecentlyEnteredDailyDungeon(stage);
    }
}
