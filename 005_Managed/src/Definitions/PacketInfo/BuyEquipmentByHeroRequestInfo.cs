/*
 * Request for a buyer hero to buy a target item from a store level.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class BuyEquipmentByHeroRequestInfo
    {
        public long StoreLevelId;
        public long TargetItemId;
        public long BuyerHeroId;
    }
}
