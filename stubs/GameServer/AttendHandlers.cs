// Stand-in for the game server: the monthly attendance check (/attendcheck/...) and its rewards by mail.
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterAttendHandlers()
        {
            // The first request of each day checks the day in; a new month starts the list again.
            handlers["/attendcheck/updateandget"] = request =>
            {
                AttendInfo attend = request.RequireAccount().Attend;
                UTCDateTime now = UTCDateTime.Now;
                if (now >= attend.NextCheckTime)
                {
                    if (attend.LastCheckDate.Year != now.Year || attend.LastCheckDate.Month != now.Month)
                        attend.RewardList.Clear();
                    attend.RewardList.Add(new AttendRewardInfo { CheckDate = now, IsReceived = false });
                    attend.LastCheckDate = now;
                    attend.NextCheckTime = new UTCDateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(1);
                }
                return attend;
            };

            // The days checked in and not rewarded yet are rewarded now: the n-th check-in of the month gets the reward of
            // AttendSpec Day n by mail (a day the spec has no reward for gets none).
            handlers["/attendcheck/trysendrewardmail"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                List<AttendRewardInfo> days = account.Attend.RewardList;
                List<AttendSpec> specs = MailAndQuestSpecs.All<AttendSpec>("AttendSpec_Data");
                for (int i = 0; i < days.Count; ++i)
                {
                    if (days[i].IsReceived)
                        continue;
                    AttendSpec spec = specs.FirstOrDefault(s => s.Day == i + 1);
                    if (spec != null)
                        SendRewardMail(account, AttendRewardMail, spec.RewardType, spec.RewardCount, spec.RewardItemSubCategory,
                            spec.RewardItemRarity, spec.RewardHeroGrade);
                    days[i].IsReceived = true;
                }
                return null;
            };
        }
    }
}
