/*
 * Per rarity, a frequency and an option count; all three fields default to zero.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenRarityConfigSpec
    {


        public Rarity           ConfigRarity    = 0;

        public int              Frequency       = 0;       // 빈도수
        public int              OptionCount     = 0;

    }
}
