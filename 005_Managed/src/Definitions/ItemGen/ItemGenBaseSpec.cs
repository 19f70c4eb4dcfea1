/*
 * Holds one row of base item data: category and sub-category, stack limit, rarity, a main value
 * given as a base plus a growth figure, price, option and drop-set ids, usable classes, icons and
 * quest type. All fields are public and are set by whoever fills the table; the class has no
 * logic.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenBaseSpec
    {
        /// <summary>
        /// UniqueIndex below also defaults to 0, so a row that never sets its index compares equal
        /// to this value.
        /// </summary>
        public static int           InvalidIndex = 0;

        public int              UniqueIndex		= 0;
        public string           UiNameId;
        public string           UiDescriptionId;
        public ItemCategory     ItemCategory;
        public ItemSubCategory  ItemSubCategory;

        /// <summary>
        /// Defaults to 1, so an item whose row gives no stack size holds one per stack.
        /// </summary>
        public int MaxStack = 1;
        public Rarity Rarity;
        public int              EquipGachaID;

        public ItemMainValueType    MainValueType;
        public float            MainValueBase           = 0f;
        public float            MainValueGrowth         = 0f;
        public int              Price                   = 0;

        public int FixedOption;

        public string DropPlace;
        public string UsePlace;

        public int              DisassembleBonusDropSetId;

        public ClassType            UseClass1;
        public ClassType            UseClass2;

        public string           IconName;
        public string           IconName2;

        public int              HasPassiveID;

        public ItemQuestType        QuestType;

        public bool             UserCreated;
    }
}
