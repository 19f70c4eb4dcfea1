// Whoever answers the taps on item icons of an inventory list.
public interface InventoryItemIconClickHandlerInterface
{
    bool CanClickItemButton(InventoryItemIconHandler icon);
    void OnItemClicked(InventoryItemIconHandler icon, bool isLongPress);
}
