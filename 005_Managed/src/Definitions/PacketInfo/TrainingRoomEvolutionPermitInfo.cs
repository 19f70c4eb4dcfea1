using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : TrainingRoomEvolutionPermitPacket
    /// Direction : Server to Client
    /// Note : 강화소 진화 허가
    /// </summary>
    public class TrainingRoomEvolutionPermitInfo
    {
        /// <summary>
        /// Carries a full HeroInfo and a list of misc ItemInfo.
        /// </summary>
        public HeroInfo Hero;
        public List<ItemInfo> MiscItemInventory;
    }
}
