/*
 * A collecting request: five numbered item id and count pairs, plus ItemID and Number lists with
 * no initializer, so they are null until assigned.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    public class PubCollectingRequestSpec
    {
        public int UniqueID;
        public int ItemID_01;
        public int Num_01;
        public int ItemID_02;
        public int Num_02;
        public int ItemID_03;
        public int Num_03;
        public int ItemID_04;
        public int Num_04;
        public int ItemID_05;
        public int Num_05;
        public List<int> ItemID;
        public List<int> Number;
    }
}
