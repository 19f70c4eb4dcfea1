/*
 * Experience and maximum stamina figures for one player level.
 */
using Inn.Network.API.Definitions.Types;


namespace Inn.Network.API.Definitions.Spec
{
    public class PlayerLevelSpec
    {
        public int Exp;
        public int MaxStamina;
    }
}
