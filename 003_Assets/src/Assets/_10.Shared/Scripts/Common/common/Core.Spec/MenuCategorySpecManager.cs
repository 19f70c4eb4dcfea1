/*
 * Defines the menu category row, and Create loads the "MenuSpec_Category" table into SpecList.
 * FindByType returns the first row with the given category type.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class MenuCategorySpec
{
    [SpecField]
    public string UniqueName;

    [SpecField]
    public string UiNameId;

    [SpecField]
    public int Order;

    [SpecField]
    public string ButtonIconName;

    [SpecField]
    public MenuCategoryType CategoryType;
}

public class MenuCategorySpecManager
{
    public SpecLoader<MenuCategorySpec> SpecManager;
    public List<MenuCategorySpec> SpecList;

    public static MenuCategorySpecManager Create()
    {
        var result = new MenuCategorySpecManager();

        result.SpecManager = new SpecLoader<MenuCategorySpec>("MenuSpec_Category");

        result.Init();

        return result;
    }

    private void Init()
    {
        SpecList = SpecManager.GetAllSpecList();
    }


    public MenuCategorySpec FindByType(MenuCategoryType type)
    {
        // First throws InvalidOperationException when no row has that type, unlike
        // MenuItemSpecManager.FindByType, which returns null.
        return (from x in SpecList where x.CategoryType == type select x).First();
    }
}
