/*
 * Rebuilds an arena battle from a server retry record. The player's side is assembled from hired
 * heroes and current account data, and the opponent's side is taken from the record and given
 * fresh client-side IDs. Both sides and the optional help item then go to the arena battle
 * controller's coroutine, while a loading popup waits for the stage to be ready.
 */
using System;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using Object = System.Object;

public static class ArenaRecoverControl
{
    public static void ReloadArena(RetryDungeonInfo info, bool isHonorArena)
    {
        var heroes = ScenarioDungeonRecoverControl.GenHeroList(info.PartyMembers);
        var playerInfo = new ArenaPlayerInfo()
        {
            IsDummy = false,
            Mascot = GameInstance.Instance.PlayerData.AccountData.AccountMascot,
            Party = heroes.Select(r => r.ToHeroInfo()).ToArray(),
            PartyInfo = info.MyPartyInfo,
            Rank = info.MyArenaRank,
            Score = info.MyArenaScore,
            UserID = GameInstance.Instance.PlayerData.AccountData.UserID,
            UserName = GameInstance.Instance.PlayerData.AccountData.UserName,
        };
        var enemyInfo = info.ArenaBattlePlayer;
        // Each enemy hero gets a new temporary ID. HeroList maps a slot key to a hero instance ID,
        // so each slot is first looked up by the hero's old ID and then rewritten with the new
        // one. The lookup has to happen before the reassignment, or the old ID could no longer be
        // matched.
        enemyInfo.PartyInfo.InstanceID = ClientConstants.GenerateTempID();
        for (int i = 0; i < enemyInfo.Party.Length; i++)
        {
            var hero = enemyInfo.Party[i];
            long previousInstanceID = hero.InstanceID;
            var j = enemyInfo.PartyInfo.HeroList.FirstOrDefault(x => x.Value == previousInstanceID).Key;
            hero.InstanceID = ClientConstants.GenerateTempID();
            enemyInfo.PartyInfo.HeroList[j] = hero.InstanceID;
        }

        var helpItem = ScenarioDungeonRecoverControl.GenItemSpec(info.HelpItemUniqueIndex);
        // The honor-arena flag travels on as the autoBattle argument of StartBattleDungeon.
        StartBattleDungeon(playerInfo, enemyInfo, helpItem, isHonorArena);
    }

    private static void StartBattleDungeon(ArenaPlayerInfo playerInfo, ArenaPlayerInfo enemyInfo,
            Inn.Network.API.Definitions.ItemGen.ItemGenBaseSpec itemSpec, bool autoBattle)
    {
        // The popup polls IsStageReady on the arena controller, so it stays open until the
        // coroutine started below reports the stage ready.
        WinPopUp2C1.CreateC1WithoutTimer(ConstString.UI_Pvp_EnterPvpRoom, ConstString.UI_Pvp_StageLoading_Msg,
                ConstString.UI_Pvp_StageLoading_Msg, () => GameInstance.Instance.ArenaBattleDungeonController.IsStageReady, null, 0.5f);

        DungeonBottomMenu dungeonMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
        dungeonMenu.HideBottomMenu();

        // The coroutine runs on the arena controller itself, so it is tied to that object's
        // lifetime rather than to this static class.
        GameInstance.Instance.ArenaBattleDungeonController.StartCoroutine(
                GameInstance.Instance.ArenaBattleDungeonController.CreateDungeonAndAssignHeroes(playerInfo, enemyInfo, itemSpec, autoBattle));
    }

}
