/*
 * Reply to an evolution, carrying only the new hero's unique name.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class EvolutionResultInfo
    {
        public string NewHeroUniqueName;
    }
}
