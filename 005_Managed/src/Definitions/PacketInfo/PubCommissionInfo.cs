using gartaVel.Engine.Time;

using Inn.Network.API.Definitions.Spec;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : PubCommissionInfo
    /// Direction : Server to Client
    /// </summary>
    public class PubCommissionInfo
    {
        /// <summary>
        /// Holds only an InstanceID; the spec index is kept in the PubRequestInfo lists.
        /// </summary>
        public long InstanceID;
    }
}
