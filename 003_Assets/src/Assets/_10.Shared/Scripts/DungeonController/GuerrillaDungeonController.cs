/*
 * Handles the end of a guerrilla dungeon run by reporting the guerrilla party through
 * GuerrillaDungeon.Return. On a stage clear, the reply shows the victory UI and stores the reply;
 * unlike the advent controller, it marks no stage cleared. OpenRewardPopUp then grants the stored
 * gold and items and shows the result popup, so it depends on that reply having arrived. Returning
 * to the inn sends the same request and, on reply, closes the dungeon and shows the bottom menu.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using System.Collections.Generic;
using UnityEngine;

using Inn.Client.Network.RawClients;

// 분대 Dungeon
public class GuerrillaDungeonController : BattleDungeonController
{
    /// <summary>
    /// Reply from the clear request. It stays null until that request has answered.
    /// </summary>
    private GuerrillaDungeonReturnPermitInfo ClearInfo;

    public GuerrillaDungeonController()
        : base()
    {
    }

    public void SetClearInfo(GuerrillaDungeonReturnPermitInfo info)
    {
        ClearInfo = info;
    }

    protected override void SendClearedInfo()
    {
        PartyData partyData = GameInstance.Instance.PlayerData.PartyManager.FindPartyData(Inn.Network.API.Definitions.Types.PartyType.GUERRILLA);
        DebugLath.Log("Guerrilla dungeon return : party id " + partyData.InstanceID.ToString());

        GuerrillaDungeonReturnInfo dungeonReturnInfo = new GuerrillaDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = partyData.HeroInstanceIdList
        };

        GameInstance.Instance.Network.GuerrillaDungeon.Return(
            dungeonReturnInfo,
            (GuerrillaDungeonReturnPermitInfo info) =>
            {
                UIController.PlayingUI.ShowVictoryUI();
                SetClearInfo(info);
            });
    }

    private void ApplyClearResult(GuerrillaDungeonReturnPermitInfo info)
    {
        // 기본 보상 뽑기 OK
        AccountProcedure.IncreaseGold(info.RewardGold, true);

        // Each reward item is unpacked into an item instance and added to the inventory one at a
        // time. An empty list grants only the gold.
        for (int i = 0; i < info.RewardItems.Count; ++i)
        {
            ItemInfo itemInfo = info.RewardItems[i];
            ItemInstance itemInstance = ItemUnpackExtenstion.Unpack(itemInfo);
            GameInstance.Instance.PlayerData.InventoryData.AddItem(itemInstance, true);
        }
    }

    // Dungeon 종류에 따른 PopUp 오픈 이벤트
    public override void OpenRewardPopUp()
    {
        ApplyClearResult(ClearInfo);
        UiWinPopUpGuerrillaDungeonResult.Create(ClearInfo, UIController.PlayingUI.CurrentStage);
    }

    public override void SendReturnToInnInfo()
    {
        PartyData partyData = GameInstance.Instance.PlayerData.PartyManager.FindPartyData(Inn.Network.API.Definitions.Types.PartyType.GUERRILLA);

        // The member list is copied, so the request does not share the party's own list.
        GuerrillaDungeonReturnInfo dungeonReturnInfo = new GuerrillaDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = new List<long>(partyData.HeroInstanceIdList),
        };

        GameInstance.Instance.Network.GuerrillaDungeon.Return(
            dungeonReturnInfo,
            (GuerrillaDungeonReturnPermitInfo info) =>
            {
                UIController.PlayingUI.CurrentStage.LevelData.OnDungeonCleared();

                DungeonBottomMenu dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
               dungeonBottomMenu.ShowBottomMenu();
           }
        );
    }
}
