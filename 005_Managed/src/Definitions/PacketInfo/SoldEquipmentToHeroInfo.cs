/*
 * Wraps a single SoldOutInfo describing one equipment sale to a hero.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class SoldEquipmentToHeroInfo
    {        
        public SoldOutInfo SoldInfo;
    }
}
