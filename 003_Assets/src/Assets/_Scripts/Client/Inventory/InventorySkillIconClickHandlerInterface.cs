// Whoever answers the taps on skill icons of an inventory list.
public interface InventorySkillIconClickHandlerInterface
{
    bool CanClickSkillButton(InventorySkillIconHandler icon);
}
