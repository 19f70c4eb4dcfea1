/*
 * Defines zero as the instance ID value that marks an invalid instance.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions
{
    public class SharedConstant
    {
        public const long InvalidInstanceID = 0;
    }
}
