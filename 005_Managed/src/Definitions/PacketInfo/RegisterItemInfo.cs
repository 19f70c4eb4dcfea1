/*
 * One item put up for a peddler sale: its instance id and a price type.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class RegisterItemInfo
    {
        public long ItemInstanceID { get; set; }
        public PeddlerSellingPriceType PriceType { get; set; }
    }
}
