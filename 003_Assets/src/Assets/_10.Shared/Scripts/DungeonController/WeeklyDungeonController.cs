/*
 * Reports a weekly dungeon run to the server, using the party of type WeeklyDungeon. On clear, the
 * server's answer is stored after the victory UI is shown. The gold and items it carries reach the
 * account only when OpenRewardPopUp applies them, just before the daily result window opens.
 * SendReturnToInnInfo sends the same request on leaving, then notifies the level and shows the
 * bottom menu.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using System.Collections.Generic;
using UnityEngine;

using Inn.Client.Network.RawClients;

// Weekly (daily) Dungeon
public class WeeklyDungeonController : BattleDungeonController
{
    /// <summary>
    /// Null until the answer to SendClearedInfo arrives, and read by OpenRewardPopUp.
    /// </summary>
    private WeeklyDungeonReturnPermitInfo ClearInfo;

    public WeeklyDungeonController()
        : base()
    {
    }

    public void SetClearInfo(WeeklyDungeonReturnPermitInfo info)
    {
        ClearInfo = info;
    }

    private PartyData FindParty()
    {
        return GameInstance.Instance.PlayerData.PartyManager.FindPartyData(Inn.Network.API.Definitions.Types.PartyType.WeeklyDungeon);
    }

    protected override void SendClearedInfo()
    {
        PartyData partyData = FindParty();

        WeeklyDungeonReturnInfo dungeonReturnInfo = new WeeklyDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = partyData.HeroInstanceIdList
        };

        GameInstance.Instance.Network.WeeklyDungeon.Return(
            dungeonReturnInfo,
            (WeeklyDungeonReturnPermitInfo info) =>
            {
                // Unlike the scenario dungeon, no stage-clear record is written here.
                UIController.PlayingUI.ShowVictoryUI();
                SetClearInfo(info);
            });
    }

    private void ApplyClearResult(WeeklyDungeonReturnPermitInfo info)
    {
        // Gold is added first, then each reward item is unpacked and added to the inventory, each
        // with true.
        AccountProcedure.IncreaseGold(info.RewardGold, true);

        for (int i = 0; i < info.RewardItems.Count; ++i)
        {
            ItemInstance itemInstance = ItemUnpackExtenstion.Unpack(info.RewardItems[i]);
            GameInstance.Instance.PlayerData.InventoryData.AddItem(itemInstance, true);
        }
    }

    // Opens the reward pop-up of this kind of dungeon
    public override void OpenRewardPopUp()
    {
        // Rewards are applied on each call, before the result window is created.
        ApplyClearResult(ClearInfo);
        UiWinPopUpDailyDungeonResult.Create(ClearInfo, UIController.PlayingUI.CurrentStage);
    }

    public override void SendReturnToInnInfo()
    {
        PartyData partyData = FindParty();

        WeeklyDungeonReturnInfo dungeonReturnInfo = new WeeklyDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = new List<long>(partyData.HeroInstanceIdList),
        };

        GameInstance.Instance.Network.WeeklyDungeon.Return(
            dungeonReturnInfo,
            (WeeklyDungeonReturnPermitInfo info) =>
            {
                // The answer is not read; only the level is notified and the dungeon bottom menu
                // is shown.
                UIController.PlayingUI.CurrentStage.LevelData.OnDungeonCleared();

                DungeonBottomMenu dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
                dungeonBottomMenu.ShowBottomMenu();
            }
        );
    }
}
