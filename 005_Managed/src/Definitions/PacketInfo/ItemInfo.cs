/*
 * Item state as carried in packets: identity, base item index, option data, reinforcement level
 * and points, stack count, a modifying flag and inner grade.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    //-------------------------------------------------------
    // 아이템 정보
    //-------------------------------------------------------
    public class ItemInfo
    {
        public long Id;
        public int BaseItemIndex;
        /// <summary>
        /// Nothing here keeps Options, OptionValues and OptionFixed the same length.
        /// </summary>
        public int[] Options;
        public float[] OptionValues;
        public bool[] OptionFixed;
        public int ReinforceLevel;
        public int StackCount;
        public bool IsModifying;
        public int ReinforcePoint;
        public ItemInnerGrade InnerGrade;
        public string SuperGrandSlammerName;
    }
}
