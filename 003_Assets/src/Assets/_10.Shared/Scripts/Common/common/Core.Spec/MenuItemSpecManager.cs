/*
 * Defines the menu item row, and Create loads the "MenuSpec_Item" table into SpecList. Each row
 * carries the category, level type and action type a menu entry uses, plus an Order field.
 * SpecList keeps the loader's order and is not sorted here.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class MenuItemSpec
{
    [SpecField]
    public string UniqueName;

    [SpecField]
    public MenuItemType MenuItemType;

    [SpecField]
    public string UiNameId;

    [SpecField]
    public LevelType InnMenuLevelType;

    [SpecField]
    public MenuCategoryType CategoryType;

    [SpecField]
    public MenuItemActionType ActionType;

    [SpecField]
    public int Order;

    [SpecField]
    public string ButtonIconName;
}

public class MenuItemSpecManager
{
    public SpecLoader<MenuItemSpec> SpecManager;
    public List<MenuItemSpec> SpecList;

    public static MenuItemSpecManager Create()
    {
        var result = new MenuItemSpecManager();

        result.SpecManager = new SpecLoader<MenuItemSpec>("MenuSpec_Item");

        result.Init();

        return result;
    }

    private void Init()
    {
        SpecList = SpecManager.GetAllSpecList();
    }


    public MenuItemSpec FindByType(MenuItemType type)
    {
        // FirstOrDefault yields null when no row has that type. When several rows share it, the
        // earliest in SpecList wins.
        return (from x in SpecList where x.MenuItemType == type select x).FirstOrDefault();
    }
}
