using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace Assets._02.Scripts.Arena
{
	// A row of the honor arena's reward list (UiWinPopupHonorArenaRewardInfo): a grade of the ranking and its honor points.
	public class HonorArenaRewardInfoListItem : BaseListItem
	{
		public StandardIconDefaultHolder HonorPointIconHolder;
		public UILabel RankText;

		public override void OnSetItemData(int index, object obj)
		{
			base.OnSetItemData(index, obj);

			// EXACT rows show the rank itself; other rows show Ranking / 100 as a percentage, so a
			// Ranking of 500 shows as 5.
			var rewardData = (HonorArenaRankingRewardSpec)obj;
			if (rewardData.RankType == RankingRewardDataRankType.EXACT)
				RankText.text = string.Format(ConstString.UI_Pvp_RankFormat, rewardData.Ranking);
			else
				RankText.text = string.Format(ConstString.UI_RankRewardPercentageTextFormat, rewardData.Ranking / 100);
			// The honor point reward is drawn with the mileage icon.
			HonorPointIconHolder.Icon.OtherItemIconControl.UpdateFromMileage(rewardData.HonorPointReward);
		}
	}
}
