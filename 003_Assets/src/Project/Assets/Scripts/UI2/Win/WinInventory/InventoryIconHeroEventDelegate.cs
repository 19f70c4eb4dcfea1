/// <summary>
/// Handles a tap on a hero inventory icon, and tells whether the press was long.
/// </summary>
public delegate void InventoryIconHeroEventDelegate(InventoryIconHero icon, bool isLongPress);
