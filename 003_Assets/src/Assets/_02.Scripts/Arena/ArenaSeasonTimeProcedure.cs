/*
 * Gives client code static access to one shared ArenaSeasonTime for the season day, begin and end
 * times, the maintenance check and the season ID. The static constructor builds it once, before
 * the first call, with a clock delegate returning TimeManager.Now(). Every answer therefore
 * follows the game's clock, and each method simply forwards the call.
 */
using Server.Logic.Arena;
using gartaVel.Engine.Time;

namespace Assets._02.Scripts.Arena
{
    public class ArenaSeasonTimeProcedure
    {
        private static ArenaSeasonTime commonLogic;

        static ArenaSeasonTimeProcedure()
        {
            commonLogic = new ArenaSeasonTime(() => { return TimeManager.Now(); });
        }

        public static int GetDayOfCurrentSeason(UTCDateTime datetime)
        {
            return commonLogic.GetDayOfCurrentSeason(datetime);
        }

        public static UTCDateTime GetCurrentSeasonBeginTime()
        {
            return commonLogic.GetCurrentSeasonBeginTime();
        }

        public static UTCDateTime GetCurrentSeasonEndTime()
        {
            return commonLogic.GetCurrentSeasonEndTime();
        }

        public static bool IsMaintenanceTime()
        {
            return commonLogic.IsMaintenanceTime();
        }

        public static string GetCurrentSeasonID()
        {
            return commonLogic.GetCurrentSeasonID();
        }
    }
}
