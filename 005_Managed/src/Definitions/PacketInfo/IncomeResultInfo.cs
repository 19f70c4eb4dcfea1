/*
 * Reports earned gold and earned experience as two plain integers.
 */
namespace Inn.Network.API.Definitions.PacketInfo
{
    public class IncomeResultInfo
    {
        public int EarnedGold;
        public int EarnedExp;
    }
}
