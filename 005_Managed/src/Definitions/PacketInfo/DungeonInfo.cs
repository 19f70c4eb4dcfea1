/*
 * Two plain payloads: a gamer's hero, room and personality string, and the gold used after play.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class GamerInfo
    {
        public long HeroID;
        public long GameRoomID;
        public string Personality;
    }

    public class GamerAfterPlayInfo
    {
        public int UsedGold;
    }
}
