/*
 * Request to sell a list of equipment ids at a store level.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class SellEquipmentsRequestInfo
    {
        public long StoreLevelId;
        public List<long> EquipmentIdsToSell;
    }
}
