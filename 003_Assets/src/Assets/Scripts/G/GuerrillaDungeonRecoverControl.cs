/*
 * Rebuilds a guerrilla dungeon run from a retry record. Heroes come from the record's member IDs
 * and the stage is looked up by name. A guerrilla party is created with the saved party ID,
 * formation and optional help item, then entered and stored as the most recently entered guerrilla
 * dungeon.
 */
using Inn.Network.API.Definitions.PacketInfo;

public static class GuerrillaDungeonRecoverControl
{
    public static void ReloadGuerrillaDungeon(RetryDungeonInfo info)
    {
        var heroes = ScenarioDungeonRecoverControl.GenHeroList(info.PartyMembers);
        var stage = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName(info.TargetStageSpec) as Inn.Network.API.Definitions.Spec.Battle.
                Stage.GuerrillaDungeonStageSpec;
        var helpItem = ScenarioDungeonRecoverControl.GenItemSpec(info.HelpItemUniqueIndex);
        PartyData party = GameInstance.Instance.PlayerData.PartyManager.CreateParty(info.PartyID, Inn.Network.API.Definitions.Types.PartyType.Guerrilla, heroes,
                stage, formationID: info.FormID, helpItem: helpItem);
        UIWinPopUpDungeonGuerrillaPartyControl.DungeonEnter(party);
        GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.SetRecentlyEnteredGuerrillaDungeon(stage);
    }
}
