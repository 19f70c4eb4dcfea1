/*
 * Sends the entry request for a guerrilla dungeon and starts it when the server permits entry.
 * EnterDungeonRequest hides the bottom menu, creates a Guerrilla party and sends the enter info
 * with a success callback and a failure callback. On success it stores the party id, logs it and
 * runs DungeonEnter. It then adds one to the OutbreakCountDailyDungeon mission, pays acting power,
 * records the recent guerrilla dungeon and removes one help item if used. On failure it handles
 * only the time-over status itself. DungeonEnter marks each hero and starts a coroutine on the
 * guerrilla controller that closes windows, shows a wait popup and builds the dungeon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Inn.Client.Network;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using Spec = Inn.Network.API.Definitions.Spec;
using RawClients = Inn.Client.Network.RawClients;

/// <summary>
/// Guerrilla(약탈) 던전 Party 설정 클래스
/// </summary>
public class UIWinPopUpDungeonGuerrillaPartyControl : UIWinPopUpDungeonControlInterface
{
    /// <summary>
    /// The constructor uses an as cast, so this is null when the spec passed in is of another stage
    /// type.
    /// </summary>
    private Spec.Battle.Stage.GuerrillaDungeonStageSpec targetStageSpec;

    public UIWinPopUpDungeonGuerrillaPartyControl(Spec.Battle.Stage.StageSpec spec)
    {
        targetStageSpec = spec as Spec.Battle.Stage.GuerrillaDungeonStageSpec;
    }

    /// <summary>
    /// 선택적 던전 입장 로직 처리
    /// </summary>
    /// <param name="enteredPartyList"></param>
    public void EnterDungeonRequest(List<HeroData> enteredPartyList, long formID, bool isUseTicket = false, ItemInstance helpItem = null, bool isInvokedFromTutorial = false)
    {
        DungeonBottomMenu dungeonMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
        dungeonMenu.HideBottomMenu();

        // Without a help item, the request sends index 0 and nothing is removed on success.
        ItemGenBaseSpec itemBaseSpec = null;
        if (helpItem != null)
        {
            itemBaseSpec = helpItem.BaseSpec;
        }

        // When party creation fails, the method returns and no request is sent.
        var party = GameInstance.Instance.PlayerData.PartyManager.CreateParty(0, PartyType.Guerrilla, enteredPartyList, targetStageSpec, 0, formID, helpItem: itemBaseSpec);
        if (party == null)
        {
            // An error occurred while creating a new party.
            return;
        }

        // dungeon enter request with usePartyMembers
        GuerrillaDungeonEnterInfo enterInfo = new GuerrillaDungeonEnterInfo
        {
            PartyMembers = party.HeroInstanceIdList,
            TargetStageSpec = targetStageSpec.UniqueName,
            HelpItemUniqueIndex = (itemBaseSpec == null ? 0 : itemBaseSpec.UniqueIndex)
        };

        // The first callback runs on permit; every cost and record change happens there, so a
        // rejected entry charges nothing.
        GameInstance.Instance.Network.GuerrillaDungeon.Enter(enterInfo, (GuerrillaDungeonEnterPermitInfo info) =>
        {
            // The party id must be stored before DungeonEnter passes the party on.
            party.SetInstanceID(info.PartyID);
            DebugLath.Log("Guerrilla dungeon enter : party id " + info.PartyID);
            DungeonEnter(party);

            // 출전 미션 Count 1 증가.
            GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.OutbreakCountDailyDungeon, 1);
            AccountProcedure.Pay(CostType.ActingPower, this.targetStageSpec.RequireActingpower);
            GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.SetRecentlyEnteredGuerrillaDungeon(targetStageSpec);
            if (helpItem != null)
            {
                GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(itemBaseSpec.UniqueIndex, 1);
            }
        }, (ServerFailureType failover) =>
        {
            // Only the time-over status is handled here: it shows a notification and returns
            // Terminate. Every other failure returns Unhandled, leaving it to the network layer's
            // own handling.
            if (failover == ServerFailureType.GuerrillaUnableStatusTimeOver)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_GuerrillaDungeonCannotEnter);
                return RawClients.FailoverActions.Terminate;
            }
            return RawClients.FailoverActions.Unhandled;
        });
    }

    // 던전 입장 후 데이터 초기화 처리
    public static void DungeonEnter(PartyData party)
    {
        List<long> heroInstanceIdList = party.HeroInstanceIdList;
        // Each hero id is resolved through the hero manager and given the Dungeon action type.
        for (int i = 0, iCount = heroInstanceIdList.Count; i < iCount; ++i)
        {
            long heroInstanceId = heroInstanceIdList[i];
            HeroData hData = GameInstance.Instance.PlayerData.HeroManager.FindById(heroInstanceId);
            hData.ActionType.AddActionType(HeroActionType.Dungeon);
        }

        party.UpdateDungeonTime();
        GameInstance.Instance.GuerrillaDungeonController.StartCoroutine(StartDungeonAndTerminateUICoroutine(party));
    }

    private static IEnumerator StartDungeonAndTerminateUICoroutine(PartyData partyData)
    {
        // All windows are closed before the wait popup, which is given IsStageReady as its
        // readiness check.
        MainUiConnector.Instance.WindowStack.CloseAllWindowStack();

        WinPopUp2C1.CreateC1WithoutTimer(ConstString.UI_ScenarioDungeon_EnterWaitTitle, ConstString.UI_ScenarioDungeon_EnterWatingMsg,
            ConstString.UI_ScenarioDungeon_EnterWatingDoneMsg, IsStageReady);

        // The coroutine finishes when the guerrilla controller's dungeon creation finishes; the
        // second argument is false here.
        yield return GameInstance.Instance.GuerrillaDungeonController.StartCoroutine(GameInstance.Instance.GuerrillaDungeonController
            .CreateDungeonAndAssignHeroes(partyData, false));
    }

    private static bool IsStageReady()
    {
        return GameInstance.Instance.GuerrillaDungeonController.IsStageReady;
    }
}
