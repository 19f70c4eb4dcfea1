/*
 * Runs the arena main window. Create makes a chain of server calls before anything is shown: it
 * checks maintenance, fetches the status, and clears a leftover battle or a pending reward
 * calculation by calling Create again once the server answers. Only then does it fetch the
 * leaderboard and push the window. Init draws the status panels, the ranking list and the current
 * and next rank reward from currentStatus and currentLeaderboard, so both must be set before Init
 * runs. The ticket refill replaces currentStatus from the server reply and runs Init again to
 * redraw every panel.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using System.Linq;
using UnityEngine;

public class UiWinArena : UiWindow
{
    public UILabel MainTitleLabel;

    public UILabel RankingTitleLabel;
    public AdvenceListContent RankingList;
    public UILabel EmptyLabel;

    public UILabel ArenaRecordTitleLabel;
    public UILabel PointToNextRewardLabel;
    public GameObject DisableObjectForFirstRanker;
    public UIArenaRewardInfo CurrentReward;

    public UIArenaRewardInfo NextReward;
    public Assets._02.Scripts.Arena.UIArenaInfoUpdater ArenaInfoUpdator;
    public Assets._02.Scripts.Arena.UIArenaKeyInfoUpdater ArenaKeyInfoUpdator;

    public GameObject CurrentRewardObject;
    public GameObject NextRewardObject;

    public UILabel RewardListButtonLabel;

    public UILabel EnterButtonLabel;
    /// <summary>
    /// Set only by Create and by the ticket refill reply; every panel reads it, and it is handed on
    /// to the reward info and party selection popups.
    /// </summary>
    [HideInInspector]
    public ArenaStatusInfo currentStatus { get; private set; }
    /// <summary>
    /// Filled once by Create from SelectLeaderboard; the ticket refill redraws the list from this
    /// same array without fetching it again.
    /// </summary>
    private ArenaRankerShortProfile[] currentLeaderboard;


    private void Awake()
    {
        MainTitleLabel.text = ConstString.UI_Pvp_Title;
        RankingTitleLabel.text =  ConstString.UI_PvP_RankingInfoTitle;
        ArenaRecordTitleLabel.text =  ConstString.UI_PvP_MyInfoTitle;
        RewardListButtonLabel.text = ConstString.UI_Pvp_RewardPopUpTitle;
        EnterButtonLabel.text = ConstString.BattleMenu_DungeonsEnterButtonLabel;
    }

    public static void Create()
    {
        // During maintenance no request is sent, and the notification's callback closes every
        // window on the stack.
        if (Assets._02.Scripts.Arena.ArenaSeasonTimeProcedure.IsMaintenanceTime())
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_PvP_NotOpened, () =>
            {
                MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
            });

            return;
        }
        GameInstance.Instance.Network.Arena.Status((status) =>
        {
            var currentStatus = status;
            // A battle still recorded for the current season is closed with EndBattle(false), and
            // Create then starts over with a fresh status; a recorded battle from another season
            // does not stop the flow.
            if (status.CurrentInBattlePlayer != null && status.SeasonID == Assets._02.Scripts.Arena.ArenaSeasonTimeProcedure.GetCurrentSeasonID())
            {
                GameInstance.Instance.Network.Arena.EndBattle(false, () =>
                {
                    Create();
                });
                return;
            }

            // Same retry pattern: after Calculate, Create asks for the status again, so the window
            // opens only once neither condition holds.
            bool needCalculateReward = Assets._02.Scripts.Arena.ArenaProcedure.NeedCalculate(currentStatus);
            if (needCalculateReward)
            {
                GameInstance.Instance.Network.Arena.Calculate((ret) =>
                {
                    Create();
                });

                return;
            }

            // The leaderboard is requested with the arguments 0 and 29, and the window is pushed
            // only inside this last callback.
            GameInstance.Instance.Network.Arena.SelectLeaderboard(0, 29, (selectedLeaderboard) =>
            {
                var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Arena/WinArena") as UiWinArena;
                win.currentStatus = currentStatus;
                win.currentLeaderboard = selectedLeaderboard;
                win.Init();
                win.Show();
            });
        });
    }

    private void Init()
    {
        ArenaInfoUpdator.UpdateForm(currentStatus, false);
        ArenaKeyInfoUpdator.UpdateForm(currentStatus);

        InitializeRanker();
        InitializeReward();
    }

    private void InitializeReward()
    {

        // The next entry is looked up from the current reward entry, so both lookups depend on
        // Rank and TotalRank from the latest status.
        var currentRankingRewardData = GameInstance.Instance.ArenaRankRewardSpecManager.TryGetRewardFromRank(currentStatus.Rank, currentStatus.TotalRank);
        var nextEntry = GameInstance.Instance.ArenaRankRewardSpecManager.TryGetNextRankingData(currentRankingRewardData, currentStatus.TotalRank);


        // A rank with no reward entry shows rank -1 with 0 gems; the label text is replaced
        // further down.
        if (currentRankingRewardData == null)
        {
            CurrentReward.InitWithGem(-1, 0);
        }
        else
        {
            CurrentReward.InitWithGem(currentStatus.Rank, currentRankingRewardData.GemReward);
        }


        if (currentStatus.Rank == 0) // 만약 순위가 0위면 다음 보상은 보지 않기. (위에 올라갈곳이 없음)
        {
            DisableObjectForFirstRanker.SetActive(false);
            NextRewardObject.SetActive(false);
            var objectPosition =  CurrentRewardObject.transform.localPosition; // 중앙 정렬을 위해 위치 옮기기.
            CurrentRewardObject.transform.localPosition = new Vector3(0, objectPosition.y, objectPosition.z);
        }
        else
        {
            if (nextEntry.RankType == Inn.Network.API.Definitions.Types.RankingRewardDataRankType.RankingRawData)
            {
                // Example: Rank 15 with a next entry of Ranking 10 gives a target of 9, so the
                // label shows 15 - 9 = 6.
                var updateTargetRank = nextEntry.Ranking - 1;
                NextReward.InitWithGem(nextEntry.Ranking, nextEntry.GemReward, true);
                PointToNextRewardLabel.text = string.Format(ConstString.UI_Pvp_PlusRankFormat, currentStatus.Rank - updateTargetRank);
            }
            else
            {
                // Here Ranking is scaled by TotalRank over 10000, multiplying before dividing.
                // Example: Ranking 500 with TotalRank 2000 gives 100, so Rank 150 shows 50;
                // integer division truncates, so 333 with 1000 gives 33.
                var updateTargetRank = (nextEntry.Ranking * currentStatus.TotalRank) / 10000;
                NextReward.InitWithGem(updateTargetRank, nextEntry.GemReward, true);
                PointToNextRewardLabel.text = string.Format(ConstString.UI_Pvp_PlusRankFormat, currentStatus.Rank - updateTargetRank);
            }
        }
        // Runs after the branches above, so for a rank without a reward it overrides whatever they
        // wrote to the label.
        if (currentRankingRewardData == null)
        {
            PointToNextRewardLabel.text = ConstString.UI_Pvp_Applies;
        }
    }

    private void InitializeRanker()
    {
        // An empty leaderboard only sets the message and leaves the list as it was; otherwise the
        // message is cleared and the entries are cast to objects for the list control.
        if (currentLeaderboard.Length == 0)
        {
            EmptyLabel.text = ConstString.UI_PvP_EmptyLeaderBoard;
        }
        else
        {
            EmptyLabel.text = string.Empty;
            RankingList.SetData(currentLeaderboard.Cast<object>().ToList());
        }
    }

    public void OnClickShowRewardInfo()
    {
        UiWinPopupArenaRewardInfo.Create(currentStatus);
    }

    public void OnClickConfirm()
    {
        // Checked again on click, because maintenance can begin while this window stays open.
        if (Assets._02.Scripts.Arena.ArenaSeasonTimeProcedure.IsMaintenanceTime())
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_PvP_NotOpened, () =>
            {
                MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
            });

            return;
        }

        UIWinPopUpArenaPartySelection.Create(currentStatus);
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(MainTitleLabel.text, "Battle_PVP");
    }

    public void OnArenaTicketRefillButtonClicked()
    {
        const int GemCountForArenaTicket = 500;
        const int MaxArenaTicketCount = 5;
        // A refill is offered only below 5 tickets; at 5 or more a notice appears and no gem
        // confirmation opens.
        if (currentStatus.Ticket < MaxArenaTicketCount)
        {
            UiWinSimpleConfirmUseGem.Create(GemCountForArenaTicket, ConstString.UI_RefillArenaTicket, () =>
            {
                GameInstance.Instance.Network.Arena.RefillArenaTicket((ret) =>
                {
                    // The server reply replaces the status and Init redraws every panel.
                    // AccountProcedure.Pay is then called with the 500 gems, and the completion
                    // notice follows.
                    currentStatus = ret;
                    Init();
                    AccountProcedure.Pay(Inn.Network.API.Definitions.Types.CostType.Gem, GemCountForArenaTicket);
                    UiWinSimpleNotification.CreateA1(ConstString.UI_CompleteRefillArenaTicket);
                });
            }, null);
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_UnavailableRefillArenaTicket);
        }
    }
}
