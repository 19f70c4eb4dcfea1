/*
 * Fills a MenuControl in two passes over the specs, each sorted by Order: categories first, then
 * items, because AddMenuItem drops an item whose category is missing. Each item added also gets
 * the action of its action type. The menu ends with every category closed.
 */
using System.Linq;
using Assets._02.Scripts.Menu;
using Inn.Network.API.Definitions.Types;

// Builds the inn's bottom menu from the menu specs: every category, and the items of the rooms the inn has.
public class MenuInitializer
{
    private readonly MenuControl menuControl;

    public MenuInitializer(MenuControl menuControl)
    {
        this.menuControl = menuControl;
    }

    public void InitializeUIMenu()
    {
        foreach (var categorySpec in GameInstance.Instance.MenuCategorySpec.SpecList.OrderBy(x => x.Order))
        {
            menuControl.AddCategory(MenuCategoryInfo.Create(categorySpec));
        }

        var levelManager = GameInstance.Instance.PlayerData.LevelManager;

        foreach (var itemSpec in GameInstance.Instance.MenuItemSpec.SpecList.OrderBy(x => x.Order))
        {
            // An item tied to a level type appears only once the player has that level;
            // LevelType.None means it always appears.
            if (itemSpec.InnMenuLevelType != LevelType.None && levelManager.FindLevel(itemSpec.InnMenuLevelType) == null)
                continue;

            var itemInfo = MenuItemInfo.Create(itemSpec);
            menuControl.AddMenuItem(itemInfo.Category, itemInfo);
            menuControl.AddMenuItemEvent(itemSpec.MenuItemType, MenuItemActionProcedure.GetMenuItemAction(itemSpec.ActionType));
        }

        menuControl.SelectCategory(-1);
    }
}
