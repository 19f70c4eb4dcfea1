/// <summary>
/// Records whether the hero and equipment inventories were entered; the flags are never reset, so
/// every later RemoveNewMarks call keeps emptying the matching new-item storage. After clearing,
/// the HeroInventory menu badge is cleared only when both the new-hero and new-equipment lists are
/// empty. Entering just one inventory while the other still has entries therefore leaves the badge
/// in place. CheckInventoryMark applies the same badge rule without touching storage.
/// </summary>
public class HeroAndEquipmentNewMarkControl
{
    private bool showHeroInventory;
    private bool showEquipmentInventory;

    public void EnteredHeroInventory()
    {
        showHeroInventory = true;
    }

    public void EnteredEquipmentInventory()
    {
        showEquipmentInventory = true;
    }

    public void RemoveNewMarks()
    {
        if (showHeroInventory)
        {
            GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.RemoveAll();
        }

        if (showEquipmentInventory)
        {
            GameInstance.Instance.PlayerData.LocalStorage.NewEquipmentStorage.RemoveAll();
        }

        if (GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.GetDataList().Count <= 0 &&
            GameInstance.Instance.PlayerData.LocalStorage.NewEquipmentStorage.GetDataList().Count <= 0)
        {
            GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(MenuItemType.HeroInventory);
        }
    }

    public void CheckInventoryMark()
    {
        if(GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.GetDataList().Count <= 0 &&
            GameInstance.Instance.PlayerData.LocalStorage.NewEquipmentStorage.GetDataList().Count <= 0)
        {
            GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(MenuItemType.HeroInventory);
        }
    }
}
