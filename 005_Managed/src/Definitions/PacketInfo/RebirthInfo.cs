/*
 * Rebirth request payload that identifies the hero by its long id.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class RebirthInfo
    {
        public long HeroID;
    }
}
