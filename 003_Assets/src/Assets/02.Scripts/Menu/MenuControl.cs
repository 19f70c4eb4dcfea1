/*
 * Holds the menu categories in the order they were added and forwards item, action and new-event
 * requests to them. Item, action, set and clear requests stop at the first category that takes
 * them. Set and clear then raise an optional listener, and each Set_/Clear_ pair keeps one handler
 * at a time. SelectCategory opens at most one category by index. Hiding the whole menu closes all
 * categories first, unless the tutorial is running. The MenuInitializer made in Awake fills the
 * menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.Menu;
using UnityEngine;

// The inn's bottom menu: categories that open into menu items, with the items' new-event marks.
public class MenuControl : BottomMenuBase
{
    public GameObject PrefabMenuCategory;
    public GameObject PrefabMenuItem;
    public GameObject Categories;
    public float SpacingWidth;
    public float SpacingHeight;

    [HideInInspector]
    public MenuItem PubMenuItemForTutorial;
    [HideInInspector]
    public MenuCategory InnMenuCategoryForTutorial;
    [HideInInspector]
    public bool IsMyTutorialGoing;

    private readonly List<MenuCategory> categoryList = new List<MenuCategory>();

    private Action<MenuItemType> onNewEventSet;
    private Action<MenuItemType> onNewEventCleared;
    private Action onMainQuestCleared;

    public MenuInitializer Initializer { get; private set; }

    public MenuCategory[] CategoryList
    {
        // Returns a copy, so callers cannot add or remove categories; the category objects
        // themselves are shared.
        get { return categoryList.ToArray(); }
    }

    public int SelectedIndex { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // -1 means no category is open, the same value that SelectCategory uses to close them all.
        SelectedIndex = -1;
        Initializer = new MenuInitializer(this);
    }

    public MenuCategory AddCategory(MenuCategoryInfo categoryInfo)
    {
        // The count before adding is the index this category gets in categoryList, which is the
        // index SelectCategory compares against.
        var category = MenuCategory.Create(this, categoryInfo, categoryList.Count);
        categoryList.Add(category);

        // If several Inn categories are added, the last one is kept for the tutorial.
        if (categoryInfo.Spec.CategoryType == MenuCategoryType.Inn)
            InnMenuCategoryForTutorial = category;

        return category;
    }

    public void AddMenuItem(MenuCategoryType categoryType, MenuItemInfo menuItemInfo)
    {
        var category = categoryList.FirstOrDefault(x => x.Spec.CategoryType == categoryType);
        // An item whose category type has not been added yet is dropped silently, so categories
        // must be added first.
        if (category == null)
            return;

        category.AddItem(menuItemInfo);
    }

    public void AddMenuItemEvent(MenuItemType type, Action action)
    {
        foreach (var category in categoryList)
        {
            if (category.TryAddMenuItemEvent(type, action))
                return;
        }
    }

    // Opens the category of that index, closing the others; -1 closes them all.
    public void SelectCategory(int index)
    {
        SelectedIndex = index;

        for (int i = 0; i < categoryList.Count; i++)
        {
            if (i == index)
                categoryList[i].ShowMenuItems();
            else
                categoryList[i].HideMenuItems();
        }
    }

    public override void HideBottomMenu()
    {
        // While the tutorial runs, the menu stays shown and no category is closed.
        if (IsMyTutorialGoing)
            return;

        SelectCategory(-1);
        base.HideBottomMenu();
    }

    #region New events

    public void SetNewEvent(MenuItemType type)
    {
        foreach (var category in categoryList)
        {
            if (category.TrySetNewEvent(type))
                break;
        }

        // The listener is raised even when no category held the type.
        if (onNewEventSet != null)
            onNewEventSet(type);
    }

    public void ClearNewEvent(MenuItemType type)
    {
        foreach (var category in categoryList)
        {
            if (category.TryClearNewEvent(type))
                break;
        }

        if (onNewEventCleared != null)
            onNewEventCleared(type);

        // The pub's mark is the main quest's.
        if (type == MenuItemType.Pub && onMainQuestCleared != null)
            onMainQuestCleared();
    }

    public bool HasNewEvent(MenuItemType type)
    {
        // Unlike set and clear, this asks every category until one answers yes.
        return categoryList.Any(x => x.TryCheckNewEvent(type));
    }

    public void Set_OnNewEventSet(Action<MenuItemType> handler)
    {
        // Replaces any earlier handler instead of adding to it.
        onNewEventSet = handler;
    }

    public void Clear_OnNewEventSet()
    {
        onNewEventSet = null;
    }

    public void Set_OnNewEventCleared(Action<MenuItemType> handler)
    {
        onNewEventCleared = handler;
    }

    public void Clear_OnNewEventCleared()
    {
        onNewEventCleared = null;
    }

    public void Set_OnMainQuestCleared(Action handler)
    {
        onMainQuestCleared = handler;
    }

    public void Clear_OnMainQuestCleared()
    {
        onMainQuestCleared = null;
    }

    #endregion
}
