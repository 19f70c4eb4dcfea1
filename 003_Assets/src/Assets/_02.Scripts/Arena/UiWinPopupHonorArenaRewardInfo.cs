/*
 * Shows the honor arena rank reward table together with the player's own standing for the current
 * season. Awake fills the fixed labels and gives every ranking reward spec to the list content.
 * Create pushes the window, stores the status and then calls Init, so Init always has a status to
 * read.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using System.Linq;

namespace Assets._02.Scripts.Arena
{
	public class UiWinPopupHonorArenaRewardInfo : UiWindow
	{
		public UILabel MainTitleLabel;
		public UILabel MyInfoLabel;

		public UILabel RankRewardLabel;
		public AdvenceListContent RankRewardContent;

		public UILabel ConfirmLabel;

		private void Awake()
		{
			MainTitleLabel.text = ConstString.UI_Pvp_RewardPopUpTitle;

			RankRewardLabel.text = ConstString.UI_RankReward;

			ConfirmLabel.text = ConstString.Confirm;

			HonorArenaRankingRewardSpec[] rankingRewards = GameInstance.Instance.HonorArenaRankRewardSpecManager.GetAllRankingReward();
			RankRewardContent.SetData(rankingRewards.Cast<object>().ToList());
		}

		private ArenaStatusInfo status;
		public static UiWinPopupHonorArenaRewardInfo Create(ArenaStatusInfo arenaStatusInfo)
		{
			var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HonorArena/WinPopUpHonorArenaRewardInfo") as UiWinPopupHonorArenaRewardInfo;
			window.status = arenaStatusInfo;
			window.Init();
			window.Show();

			return window;
		}

		private void Init()
		{
			string currentSeason = ArenaSeasonTimeProcedure.GetCurrentSeasonID();
			if (status.SeasonID == currentSeason)
			{
				// A TotalRank of zero is raised to 1 before it is used as a divisor. With Rank 4
				// and TotalRank 200, the label shows place 5 and 5*100/200 = "2.5" percent. The
				// status passed to Create is changed by this line.
				if (status.TotalRank == 0)
				{
					status.TotalRank = 1;
				}

				MyInfoLabel.text = string.Format(ConstString.UI_PvP_MyInfoFormatWithColor,
					status.Rank + 1,
					status.TotalRank,
					((float)(status.Rank + 1) * 100 / status.TotalRank).ToString("##0.0#"),
					status.Score,
					status.WinningStreak);
			}
			else
			{
				MyInfoLabel.text = ConstString.UI_Pvp_NotApplicableModified;
			}
		}
	}
}
