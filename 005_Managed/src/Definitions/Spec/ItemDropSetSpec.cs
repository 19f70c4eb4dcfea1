/*
 * Describes a drop set: up to four items, each with a count and a frequency, a no-drop frequency,
 * an IGachaTable of DropInfo entries and a base item id list that starts empty.
 */
using System.Diagnostics;
using System.Collections.Generic;
using gartaVel.Engine.Gacha;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// The debugger labels each instance with its lowercase id field.
    /// </summary>
    [DebuggerDisplay("ItemDropSetSpec({id})")]
    public class ItemDropSetSpec
    {
        public static int       InvalidDropSetId = 0;

        /// <summary>
        /// Pairs an item id with a count. As a struct, each copy is independent of the others.
        /// </summary>
        public struct DropInfo
        {
            public int      itemId;
            public int      count;
        }

        public int                                  id;
        public int                                  Item1;
        public int                                  Item1Count;
        public int                                  Frequency1;
        public int                                  Item2;
        public int                                  Item2Count;
        public int                                  Frequency2;
        public int                                  Item3;
        public int                                  Item3Count;
        public int                                  Frequency3;
        public int                                  Item4;
        public int                                  Item4Count;
        public int                                  Frequency4;
        public int                                  NoDropFrequency;
        /// <summary>
        /// Has no initializer, so it is null until assigned, unlike baseItemIdList.
        /// </summary>
        public IGachaTable<DropInfo>                dropSet;
        public List<int>                            baseItemIdList  = new List<int>();
    }
}
