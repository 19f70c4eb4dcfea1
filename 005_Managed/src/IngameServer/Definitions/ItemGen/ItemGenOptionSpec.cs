using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenOptionSpec
    {
        public static int InvalidOptionIndex = 0;

        public int          UniqueIndex;
        public ItemSourceType   CreatePlace;
        public int          UnlockLV    = 0;
        public Rarity       Rarity      = 0;

        public int          Frequency   = 0;       // 빈도수
        public ParamType    TargetParam = 0;
        public float        ValueMin    = 0f;
        public float        ValueMax    = 0f;

        public string           UiDescriptionId;
    }
}
