/*
 * Request and reply payloads for disassembly: a list of equipment ids goes out, and an int-to-int
 * material map comes back.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class DisassembleEquipmentsRequestInfo
    {
        public List<long> DisassembleEquipmentIdList;
    }

    public class DisassembledEquipmentsInfo
    {
        public Dictionary<int, int> ResultMaterials;
    }
}
