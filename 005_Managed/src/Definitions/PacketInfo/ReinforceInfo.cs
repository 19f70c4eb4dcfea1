/*
 * Equipment reinforce request with materials as an int-to-int map, and a reply of gold used plus
 * resulting level and point.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class ReinforceEquipmentRequestInfo
    {
        public long EquipmentId;
        public Dictionary<int, int> UsedMaterials;
    }

    public class ReinforceEquipmentPermitInfo
    {
        public int usedGold;
        public int Level;
        public int Point;
    }
}
