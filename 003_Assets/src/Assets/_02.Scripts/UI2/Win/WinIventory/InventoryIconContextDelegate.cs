/*
 * Handles a tapped inventory icon; isLongPress tells a long press.
 */
namespace Assets._02.Scripts.UI2.Win.WinIventory
{
    public delegate void InventoryIconContextDelegate<T>(InventoryIconContext<T> iconContext, bool isLongPress);
}
