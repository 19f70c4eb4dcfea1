using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : GuerrillaDungeonAdd
    /// Direction : Server to Client
    /// </summary>
    public class GuerrillaDungeonAddInfo
    {
        /// <summary>
        /// Matches the TargetStageSpec that GuerrillaDungeonRemoveInfo sends.
        /// </summary>
        public string TargetStageSpec;
        public UTCDateTime OpenTime;
    }
}
