/*
 * Records one sold product item together with its buyer's id.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class SoldOutInfo
    {
        public ItemInfo Product;
        public long BuyerId;
    }
}
