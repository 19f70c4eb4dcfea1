/*
 * Shows the arena reward table and the player's own standing. Awake fills both lists from the spec
 * manager's full rank and score reward sets. Create stores the status before calling Init, which
 * writes the player's line from it.
 */
using System.Linq;
using UnityEngine;

public class UiWinPopupArenaRewardInfo : UiWindow
{
    public UILabel MainTitleLabel;

    public UILabel MyInfoLabel;

    public UILabel RankRewardLabel;
    public UILabel ScoreRewardLabel;

    public AdvenceListContent RankRewardContent;
    public AdvenceListContent ScoreRewardContent;

    public UILabel ConfirmLabel;

    private Inn.Network.API.Definitions.PacketInfo.ArenaStatusInfo status;

    private void Awake()
    {
        MainTitleLabel.text = ConstString.UI_Pvp_RewardPopUpTitle;
        RankRewardLabel.text = ConstString.UI_RankReward;
        ScoreRewardLabel.text = ConstString.UI_ScoreReward;
        ConfirmLabel.text = ConstString.Confirm;

        var rankingRewardDatas = GameInstance.Instance.ArenaRankRewardSpecManager.GetAllRankingReward();
        RankRewardContent.SetData(rankingRewardDatas.Cast<object>().ToList());
        var scoreRewardDatas = GameInstance.Instance.ArenaRankRewardSpecManager.GetAllScoreReward();

        ScoreRewardContent.SetData(scoreRewardDatas.Cast<object>().ToList());
    }

    public static UiWinPopupArenaRewardInfo Create(Inn.Network.API.Definitions.PacketInfo.ArenaStatusInfo arenaStatusInfo)
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Arena/WinPopUpArenaRewardInfo") as UiWinPopupArenaRewardInfo;
        win.status = arenaStatusInfo;

        win.Init();

        win.Show();

        return win;
    }

    private void Init()
    {
        var seasonID = Assets._02.Scripts.Arena.ArenaSeasonTimeProcedure.GetCurrentSeasonID();
        // Only a status from the current season is shown in detail; any other season gets the
        // not-applicable text.
        if (status.SeasonID == seasonID)
        {
            if (status.TotalRank == 0) // 0으로 나누지 않게 분모 처리.
            {
                status.TotalRank = 1;
            }
            // Example: Rank 4 of TotalRank 200 shows rank 5 and 5 * 100 / 200 = 2.5, formatted by
            // "##0.0#" as "2.5"; Rank 0 of 3 gives 33.333…, shown as "33.33".
            MyInfoLabel.text = string.Format(ConstString.UI_PvP_MyInfoFormatWithColor, status.Rank + 1, status.TotalRank, ((status.Rank + 1) * 100f / status.TotalRank).ToString("##0.0#"), status.Score, status.WinningStreak);
        }
        else
        {
            MyInfoLabel.text = ConstString.UI_Pvp_NotApplicableModified;
        }
    }
}
