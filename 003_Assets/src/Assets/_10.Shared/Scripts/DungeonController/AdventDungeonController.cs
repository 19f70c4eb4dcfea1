/*
 * Handles the end of an advent dungeon run by reporting the advent party to the server through
 * AdventDungeon.Return. On a stage clear, the reply marks the target stage cleared, shows the
 * victory UI and stores the reply. OpenRewardPopUp later turns that stored reply into gold, advent
 * points and the result popup, so the popup must open only after the reply has arrived. Returning
 * to the inn sends the same request and, on reply, closes the dungeon and shows the bottom menu.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using System;
using System.Collections.Generic;
using UnityEngine;

// 모험 Dungeon
public class AdventDungeonController : BattleDungeonController
{
    /// <summary>
    /// Reply from the clear request. It stays null until that request has answered.
    /// </summary>
    private AdventDungeonReturnPermitInfo ClearInfo;

    public AdventDungeonController()
    {
    }

    public void SetClearInfo(AdventDungeonReturnPermitInfo info)
    {
        ClearInfo = info;
    }

    protected override void SendClearedInfo()
    {
        PartyData partyData = GameInstance.Instance.PlayerData.PartyManager.FindPartyData(Inn.Network.API.Definitions.Types.PartyType.ADVENT);

        AdventDungeonReturnInfo req = new AdventDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = partyData.HeroInstanceIdList,
        };

        GameInstance.Instance.Network.AdventDungeon.Return(
            req,
            (AdventDungeonReturnPermitInfo info) =>
            {
                // Records the clear in StageClearInfoManager, which also opens the stage that
                // follows.
                SetCleared(partyData);
                UIController.PlayingUI.ShowVictoryUI();
                SetClearInfo(info);
            }
        );
    }

    private void ApplyClearResult(AdventDungeonReturnPermitInfo info)
    {
        AccountProcedure.IncreaseGold(info.TotalGold, true);
        AccountProcedure.IncreaseAdventPoint(info.TotalAdventPoint);
    }

    // Dungeon 종류에 따른 PopUp 오픈 이벤트
    public override void OpenRewardPopUp()
    {
        ApplyClearResult(ClearInfo);
        UiWinPopUpAdventDungeonResult.Create(ClearInfo, UIController.PlayingUI.CurrentStage);
    }

    public override void SendReturnToInnInfo()
    {
        PartyData partyData = GameInstance.Instance.PlayerData.PartyManager.FindPartyData(Inn.Network.API.Definitions.Types.PartyType.ADVENT);

        // The member list is copied, so later changes to the party's list do not alter this
        // request.
        AdventDungeonReturnInfo req = new AdventDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = new List<long>(partyData.HeroInstanceIdList),
        };

        GameInstance.Instance.Network.AdventDungeon.Return(
            req,
            (AdventDungeonReturnPermitInfo info) =>
            {
                UIController.PlayingUI.CurrentStage.LevelData.OnDungeonCleared();

                DungeonBottomMenu dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
                dungeonBottomMenu.ShowBottomMenu();            }
        );
    }

    private void SetCleared(PartyData partyData)
    {
        GameInstance.Instance.StageClearInfoManager.SetAsCleared(partyData.TargetStageSpec.Type, partyData.TargetStageSpec.UniqueName);
    }
}
