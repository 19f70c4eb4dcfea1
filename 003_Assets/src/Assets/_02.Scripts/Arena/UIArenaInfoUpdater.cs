/*
 * Keeps the arena info panel current. UpdateForm writes the player's rank, percentile, score and
 * winning streak, or a not-applicable message when the status belongs to another season. Update
 * rewrites the season countdown every frame from the current season's end time.
 */
using System;
using Inn.Network.API.Definitions.PacketInfo;
using gartaVel.Engine.Time;

namespace Assets._02.Scripts.Arena
{
    public class UIArenaInfoUpdater : UnityEngine.MonoBehaviour
    {
        public UILabel MyInfoLabel;
        public UILabel ArenaRemainTimeLabel;

        ArenaStatusInfo currentStatus;

        public void UpdateForm(ArenaStatusInfo status, bool isHonorArena)
        {
            this.currentStatus = status;
            var currentSeasonID = ArenaSeasonTimeProcedure.GetCurrentSeasonID();
            MyInfoLabel.text = string.Empty;
            if (status.SeasonID == currentSeasonID)
            {
                if (status.TotalRank == 0)
                {
                    // This raises a TotalRank of 0 to 1 on the passed-in status object itself, so
                    // the percentile below never divides by zero.
                    status.TotalRank = 1;
                }

                // Rank is zero-based, so Rank 0 of TotalRank 200 shows rank 1 and a percentile of
                // 1 * 100 / 200 = 0.5, formatted as "0.5".
                MyInfoLabel.text = string.Format(ConstString.UI_PvP_MyInfoFormat,
                    status.Rank + 1,
                    status.TotalRank,
                    ((status.Rank + 1) * 100f / status.TotalRank).ToString("##0.0#"),
                    status.Score,
                    status.WinningStreak);
            }
            else
            {
                if (isHonorArena)
                {
                    MyInfoLabel.text = ConstString.UI_HonorArena_NotApplicableModified;
                }
                else
                {
                    MyInfoLabel.text = ConstString.UI_Pvp_NotApplicableModified;
                }
            }
        }


        void Update()
        {
            TimeSpan time = ArenaSeasonTimeProcedure.GetCurrentSeasonEndTime() - TimeManager.Now();

            // 36,000,000,000 ticks is one hour: above it the label shows days, hours and minutes,
            // otherwise minutes and seconds.
            if (time.Ticks > 36000000000)
            {
                ArenaRemainTimeLabel.text = String.Format(ConstString.UI_Pvp_RemainTimeFormat, time.Days, time.Hours, time.Minutes);
            }
            else
            {
                // Adding one second (10,000,000 ticks) rounds the display up, so 59.4 seconds left
                // gives Minutes 1 and Seconds 0.
                TimeSpan timeAdd = time.Add(new TimeSpan(10000000));
                ArenaRemainTimeLabel.text = String.Format(ConstString.UI_Pvp_RemainTimeFormatSeconds, timeAdd.Minutes, timeAdd.Seconds);
            }
        }

    }
}
