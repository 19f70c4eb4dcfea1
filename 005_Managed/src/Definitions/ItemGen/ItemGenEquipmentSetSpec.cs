/*
 * Describes an equipment set: its index, display name, three option ids and a list of set option
 * ids, which starts null.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenEquipmentSetSpec
    {
        public static int       InvalidSetIndex             = 0;

        public static int       SetOptionCount              = 3;

        public int              UniqueIndex;

        public string           UiName;

        public int              Option1;
        public int              Option2;
        public int              Option3;

        public List<int>        SetOptionIdList;
    }
}
