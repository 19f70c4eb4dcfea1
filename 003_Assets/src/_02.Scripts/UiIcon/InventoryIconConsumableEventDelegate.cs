/// <summary>
/// Handler of a consumable inventory icon's event; isLongPress flags a long press.
/// </summary>
public delegate void InventoryIconConsumableEventDelegate(InventoryIconConsumable icon, bool isLongPress);
