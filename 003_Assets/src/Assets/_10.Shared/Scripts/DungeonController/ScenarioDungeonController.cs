/*
 * Reports a scenario dungeon run to the server, using the party of type ScenarioDungeon. On clear,
 * SendClearedInfo sends the party ID and members, marks the target stage cleared, shows the
 * victory UI and stores the server's answer. OpenRewardPopUp later hands that answer to the result
 * window. In the tutorial the answer is built locally instead. SendReturnToInnInfo sends the same
 * request when leaving, and on the answer tells the level and shows the bottom menu.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using System.Collections.Generic;
using UnityEngine;

using Inn.Client.Network.RawClients;

// Scenario Dungeon
public class ScenarioDungeonController : BattleDungeonController
{
    /// <summary>
    /// Null until SendClearedInfo stores an answer, and OpenRewardPopUp passes whatever is here.
    /// </summary>
    private ScenarioDungeonReturnPermitInfo ClearInfo;

    // The tutorial clears its dungeon without the server, with a made-up result
    public bool UseFakeClearForTutorial { get; set; }

    public ScenarioDungeonController()
        : base()
    {
    }

    public void SetClearInfo(ScenarioDungeonReturnPermitInfo info)
    {
        ClearInfo = info;
    }

    private PartyData FindParty()
    {
        return GameInstance.Instance.PlayerData.PartyManager.FindPartyData(Inn.Network.API.Definitions.Types.PartyType.ScenarioDungeon);
    }

    protected override void SendClearedInfo()
    {
        PartyData partyData = FindParty();

        if (UseFakeClearForTutorial)
        {
            // The tutorial answer has the party ID, a copy of the member list and no reward items.
            // It is stored at once with no server call and without marking the stage cleared.
            SetClearInfo(new ScenarioDungeonReturnPermitInfo()
            {
                PartyID = partyData.InstanceID,
                PartyMembers = new List<long>(partyData.HeroInstanceIdList),
                RewardItems = new List<ItemInfo>(),
            });
            UIController.PlayingUI.ShowVictoryUI();
            return;
        }

        ScenarioDungeonReturnInfo dungeonReturnInfo = new ScenarioDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = partyData.HeroInstanceIdList
        };

        GameInstance.Instance.Network.ScenarioDungeon.Return(
            dungeonReturnInfo,
            (ScenarioDungeonReturnPermitInfo info) =>
            {
                // Inside one callback the stage is marked cleared, the victory UI is shown, and
                // only then is ClearInfo stored.
                SetCleared(partyData);
                UIController.PlayingUI.ShowVictoryUI();
                SetClearInfo(info);
            });
    }

    // Opens the reward pop-up of this kind of dungeon
    public override void OpenRewardPopUp()
    {
        // The result window adds the drops and gold to the inventory (UiWinPopUpScenarioDungeonResult.AddItemsToInven)
        UiWinPopUpScenarioDungeonResult.Create(ClearInfo, UIController.PlayingUI.CurrentStage, UseFakeClearForTutorial);
    }

    public override void SendReturnToInnInfo()
    {
        PartyData partyData = FindParty();

        ScenarioDungeonReturnInfo dungeonReturnInfo = new ScenarioDungeonReturnInfo()
        {
            PartyID = partyData.InstanceID,
            PartyMembers = new List<long>(partyData.HeroInstanceIdList),
        };

        GameInstance.Instance.Network.ScenarioDungeon.Return(
            dungeonReturnInfo,
            (ScenarioDungeonReturnPermitInfo info) =>
            {
                // The server's answer is not read here; only the level is notified and the dungeon
                // bottom menu is shown.
                UIController.PlayingUI.CurrentStage.LevelData.OnDungeonCleared();

                DungeonBottomMenu dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
                dungeonBottomMenu.ShowBottomMenu();
            }
        );
    }

    private void SetCleared(PartyData partyData)
    {
        // The clear is recorded under the target stage's type and unique name.
        GameInstance.Instance.StageClearInfoManager.SetAsCleared(partyData.TargetStageSpec.Type, partyData.TargetStageSpec.UniqueName);
    }
}
