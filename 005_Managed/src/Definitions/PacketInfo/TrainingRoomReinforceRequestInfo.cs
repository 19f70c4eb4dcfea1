using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : TrainingRoomReinforceRequest
    /// Direction : Client to Server
    /// Note : 강화소 강화 요청
    /// </summary>
    public class TrainingRoomReinforceRequestInfo
    {
        public long HeroId;
        /// <summary>
        /// Materials is a dictionary, so each int key appears at most once.
        /// </summary>
        public Dictionary<int, int> Materials;
    }
}
