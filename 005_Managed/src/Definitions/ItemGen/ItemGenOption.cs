namespace Inn.Network.API.Definitions.ItemGen
{
    /// <summary>
    /// Values an item's option slot (ItemInstance.Options, an option spec index) may hold.
    /// </summary>
    public static class ItemGenOption
    {
        // an empty slot
        public static readonly int None = ItemGenOptionSpec.InvalidOptionIndex;
    }
}
