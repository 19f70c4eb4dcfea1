/*
 * Renders one row of an arena reward list from either a point-based or a ranking-based reward.
 * OnSetItemData dispatches on the row object's runtime type. Both paths set the rank text, put the
 * gem reward on the icon and let the icon drag-scroll the list. Whether a row counts as reached,
 * and how its rank range reads, is judged against the player's arena status, which is read once in
 * Awake.
 */
using Inn.Network.API.Definitions.Spec;
using System;
using UnityEngine;

namespace Assets._02.Scripts.Arena
{
    public class ArenaRewardInfoListItem : BaseListItem
    {

        public StandardIconDefaultHolder GemIconHolder;
        public UILabel RankText;
        public GameObject CompleteFader;
        Inn.Network.API.Definitions.PacketInfo.ArenaStatusInfo status;

        void Awake()
        {
            // This is read once from the UiWinArena under the window stack, so that window must
            // exist before list items wake; all later checks read this same reference.
            this.status = MainUiConnector.Instance.WindowStack.GetComponentInChildren<UiWinArena>().currentStatus;
        }

        public override void OnSetItemData(int index, object obj)
        {
            base.OnSetItemData(index, obj);

            // An object of neither type leaves the row with only what base.OnSetItemData set.
            if (obj is PointRewardData)
                this.InitPointRewardData(obj as PointRewardData);
            else if (obj is RankingRewardData)
                this.InitRankingRewardData(obj as RankingRewardData);
        }

        public void InitPointRewardData(PointRewardData rewardData)
        {
            this.RankText.text = String.Format(ConstString.UI_Pvp_PointFormat, rewardData.Point);
            this.GemIconHolder.Icon.OtherItemIconControl.UpdateFromGem(rewardData.GemReward);
            this.GemIconHolder.Icon.gameObject.AddComponent<UIDragScrollView>();

            // A point reward counts as reached once the score is at least its threshold: Point
            // 1000 with Score 1000 shows the fader.
            if (rewardData.Point <= this.status.Score)
                this.CompleteFader.SetActive(true);
            else
                this.CompleteFader.SetActive(false);
        }

        public void InitRankingRewardData(RankingRewardData rewardData)
        {
            this.CompleteFader.SetActive(false);
            // Ranking rows never show the fader; their label depends on the next ranking entry the
            // spec manager returns for the player's total rank.
            var nextRankingData = GameInstance.Instance.ArenaRankRewardSpecManager.TryGetNextRankingData(rewardData, this.status.TotalRank);
            
            var labelText = string.Empty;
            labelText = string.Format(ConstString.UI_Pvp_RankFormat, rewardData.Ranking);

            if (nextRankingData == null)
                this.RankText.text = labelText;
            else
                if (rewardData.RankType == Inn.Network.API.Definitions.Types.RankingRewardDataRankType.EXACT)
                {
                    // For an EXACT row, a gap of one to the next entry means a single rank;
                    // otherwise, when the next entry is also EXACT, the label spans from the rank
                    // after it to this one, so next 3 and this 10 give 4 to 10.
                    if (rewardData.Ranking - nextRankingData.Ranking == 1)
                        this.RankText.text = labelText;
                    else if(nextRankingData.RankType == Inn.Network.API.Definitions.Types.RankingRewardDataRankType.EXACT)
                        this.RankText.text = String.Format(ConstString.UI_RankRewardTextFormat, nextRankingData.Ranking + 1,rewardData.Ranking);
                }
                else
                    this.RankText.text = String.Format(ConstString.UI_RankRewardPercentageTextFormat, rewardData.Ranking / 100);            

            this.GemIconHolder.Icon.OtherItemIconControl.UpdateFromGem(rewardData.GemReward);
            this.GemIconHolder.Icon.gameObject.AddComponent<UIDragScrollView>();
        }
    }
}
