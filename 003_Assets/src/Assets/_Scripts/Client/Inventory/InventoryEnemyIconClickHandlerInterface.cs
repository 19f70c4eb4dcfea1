// Whoever answers the taps on enemy icons of an inventory list.
public interface InventoryEnemyIconClickHandlerInterface
{
    bool CanClickHeroButton(InventoryEnemyIconHandler icon);
    void OnHeroClicked(InventoryEnemyIconHandler icon, bool isLongPress);
}
