// Whoever answers the taps on hero icons of an inventory list.
public interface InventoryHeroIconClickHandlerInterface
{
    bool CanClickHeroButton(InventoryHeroIconHandler icon);
    void OnHeroClicked(InventoryHeroIconHandler icon, bool isLongPress);
}
