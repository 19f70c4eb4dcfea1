/*
 * Short leaderboard entry holding one user's rank, score, name and mascot, with season-achievement
 * details.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class ArenaRankerShortProfile
    {
        public AccountMascotInfo Mascot;

        public long Rank;

        public long UserID;

        public string UserName;

        public int Score;

        public int AchievedSeasonIndex;

        public bool IsSuperGrandSlam;
    }
}
