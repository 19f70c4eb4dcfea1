/*
 * Result of a new-floor tutorial, bundling the built floor info with a new tutorial name.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class NewFloorTutorialResultInfo
    {
        public InnLevelBuiltInfo NewFloorInfo;
        public string NewTutorialName;
    }
}
