// Stand-in for the game server: the monthly attendance check (/attendcheck/...).
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;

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

            // The days checked in and not rewarded yet are rewarded now.
            handlers["/attendcheck/trysendrewardmail"] = request =>
            {
                foreach (AttendRewardInfo day in request.RequireAccount().Attend.RewardList)
                    day.IsReceived = true;
                return null;
            };
        }
    }
}
