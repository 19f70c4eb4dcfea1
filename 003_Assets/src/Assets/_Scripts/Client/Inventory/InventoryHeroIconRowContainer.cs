/*
 * Groups the hero icon slots that make up one inventory row.
 */
using System.Collections.Generic;

public class InventoryHeroIconRowContainer : SubPanelBase
{
    public List<InventoryHeroIconHandler> Icons;
}
