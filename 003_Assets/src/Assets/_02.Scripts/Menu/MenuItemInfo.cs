/*
 * Flattens a MenuItemSpec into the values MenuCategory.AddItem and MenuItem.Create consume.
 * DisplayName is resolved through the item language table by UiNameId; the other fields are copied
 * from the spec.
 */
namespace Assets._02.Scripts.Menu
{
    public class MenuItemInfo
    {
        public MenuItemType MenuItemType { get; set; }
        public string UniqueName { get; set; }
        public MenuCategoryType Category { get; set; }
        public string DisplayName { get; set; }
        public string SpriteName { get; set; }
        /// <summary>
        /// Sort key inside a category; lower values come first and sit nearer the category button.
        /// </summary>
        public int Order { get; set; }

        public static MenuItemInfo Create(MenuItemSpec spec)
        {
            return new MenuItemInfo()
            {
                UniqueName = spec.UniqueName,
                DisplayName = GameInstance.Instance.MenuItemLangSpec.FindByName(spec.UiNameId),
                SpriteName = spec.ButtonIconName,
                Category = spec.CategoryType,
                MenuItemType = spec.MenuItemType,
                Order = spec.Order
            };
        }
    }
}
