/*
 * Request to close the store identified by its level id.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class CloseStoreRequestInfo
    {
        public long StoreLevelId;
    }
}
