/*
 * Builds one top-level menu button per MenuCategoryInfo and manages the MenuItems stacked above
 * it. MenuCategoryInfo.Create turns a spec into names and a sprite. MenuCategory.Create then
 * instantiates the prefab under the owning MenuControl, sizes and places it, and starts it hidden.
 * AddItem creates each MenuItem, keeps the list sorted by Order, and reveals the category once it
 * holds an item. Selection lives in MenuControl: Selected compares the control's SelectedIndex
 * with this category's index. New-event flags set on items roll up into the category's own badge
 * through CheckNewEvents.
 */
namespace Assets._02.Scripts.Menu
{
    using Assets._02.Scripts.Friend;
    using Assets._02.Scripts.HeroManagement;
    using Assets._02.Scripts.InnCustomizing.FloorReinforces.UI;

    using Holoville.HOTween;

    using Inn.Model;
    using Inn.Network.API.Definitions;
    using Inn.Network.API.Definitions.PacketInfo;

    using global::System.Linq;

    using global::System;
    using global::System.Collections.Generic;

    using UnityEngine;

    public class MenuCategory : MonoBehaviour
    {
        /// <summary>
        /// Backing flag for HasNewEvents. Assign it through the property so the badge object is
        /// toggled with it.
        /// </summary>
        private bool hasNewEvents = false;
        /// <summary>
        /// The pulse stage that is running now, so a restart can kill the live stage rather than a
        /// finished one.
        /// </summary>
        private Tweener CurrentTween;

        public string UniqueName { get; private set; }
        public string DisplayName { get; private set; }

        /// <summary>
        /// Kept sorted by MenuItem.Order by AddItem. An item's list position becomes its ItemIndex,
        /// which drives its height, draw depth and animation time.
        /// </summary>
        private List<MenuItem> items = new List<MenuItem>();
        /// <summary>
        /// Returns a fresh array copy on every read. MenuItem uses its Length for depth and timing.
        /// </summary>
        public MenuItem[] Items { get { return this.items.ToArray(); } }

        public MenuControl ParentMenuControl { get; private set; }
        public int CategoryIndex { get; private set; }

        public UISprite BackgroundSprite;
        public UIButton Button;
        public BoxCollider ButtonColider;
        public UILabel DisplayNameLabel;
        public UISprite MainQuestPoint;
        public UISprite NewEventPoint;
        public UITexture EventTexture;

        public MenuCategorySpec Spec;

        /// <summary>
        /// True only when the owning MenuControl's SelectedIndex equals this category's index. A
        /// SelectedIndex of -1, as passed when deselecting, matches no category.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.ParentMenuControl.SelectedIndex == this.CategoryIndex;
            }
        }

        public bool HasNewEvents
        {
            get
            {
                return this.hasNewEvents;
            }
            set
            {
                this.hasNewEvents = value;
                this.UpdateNewIconSlot();
            }
        }

        /// <summary>
        /// Both badge dots start switched off. They turn on only through UpdateMainQuestIcon or the
        /// HasNewEvents setter.
        /// </summary>
        void Awake()
        {
            this.MainQuestPoint.gameObject.SetActive(false);
            this.NewEventPoint.gameObject.SetActive(false);
        }

        private void UpdateNewIconSlot()
        {
            if (this.hasNewEvents == true)
            {
                this.NewEventPoint.gameObject.SetActive(true);
            }
            else
            {
                this.NewEventPoint.gameObject.SetActive(false);
            }
        }

        public void UpdateMainQuestIcon(bool value)
        {
            this.MainQuestPoint.gameObject.SetActive(value);
        }

        /// <summary>
        /// Wires a new instance to its MenuControl, parent transform and spec before any layout
        /// runs, because InitializePosition reads ParentMenuControl and Spec. Later steps depend on
        /// each other in this order: size, position, hide until an item is added, badge check, then
        /// event texture.
        /// </summary>
        public static MenuCategory Create(MenuControl menuControl, MenuCategoryInfo menuCategoryInfo, int index)
        {
            var menuCategoryObject = UnityEngine.Object.Instantiate(menuControl.PrefabMenuCategory) as GameObject;
            menuCategoryObject.transform.parent = menuControl.Categories.transform;
            menuCategoryObject.name = "MenuCategory_" + menuCategoryInfo.Spec.CategoryType.ToString();

            var menuCategory = menuCategoryObject.GetComponent<MenuCategory>();
            menuCategory.ParentMenuControl = menuControl;

            menuCategory.UniqueName = menuCategoryInfo.UniqueName;
            menuCategory.DisplayName = menuCategoryInfo.DisplayName;
            menuCategory.CategoryIndex = index;

            menuCategory.Spec = menuCategoryInfo.Spec;

            menuCategory.BackgroundSprite.spriteName = menuCategoryInfo.SpriteName;
            menuCategory.DisplayNameLabel.text = menuCategory.DisplayName;

            // Size starts from the sprite's native atlas size, so the button collider matches
            // whatever sprite the spec names.
            var atlasSprite = menuCategory.BackgroundSprite.GetAtlasSprite();
            var width = atlasSprite.width;
            var height = atlasSprite.height;

            // Inn and None categories keep full scale. Every other type is drawn at 80% with its
            // label raised. For example, a 155-pixel-wide sprite becomes Convert.ToInt32(124.0) =
            // 124. Convert.ToInt32 rounds to the nearest integer, not down.
            if (menuCategoryInfo.Spec.CategoryType == MenuCategoryType.Inn || menuCategoryInfo.Spec.CategoryType == MenuCategoryType.None)
            {
                menuCategory.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
	        {
		        menuCategory.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                width = Convert.ToInt32(width * 0.8f);
                height = Convert.ToInt32(height * 0.8f);

                menuCategory.DisplayNameLabel.transform.localPosition = new Vector3(0f, 10f, 0f);
                menuCategory.DisplayNameLabel.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
	        }

            // The collider gets the same scaled size, so the tappable area matches the visible
            // sprite.
            menuCategory.BackgroundSprite.SetDimensions(width, height);
            menuCategory.ButtonColider.size = new Vector3(width, height, 0);

            menuCategory.InitializePosition();
            // The category stays invisible and untappable until AddItem calls ShowContents, so a
            // category with no items never shows.
            menuCategory.HideContents();
            menuCategory.CheckNewEvents();

            if (menuCategoryInfo.Spec.CategoryType == MenuCategoryType.Guild)
            {
                // Wraps the label in an NGUI color tag and sets a black outline. The style applies
                // only to the Guild category.
                menuCategory.DisplayNameLabel.text = string.Format("[B9B9B9FF]{0}[-]", menuCategory.DisplayNameLabel.text);
                menuCategory.DisplayNameLabel.effectColor = new Color(0f, 0f, 0f);
            }

            menuCategory.CheckEventTextureTween();

            return menuCategory;
        }

        /// <summary>
        /// Switches back on what HideContents switched off, widget by widget. The event texture is
        /// set through alpha rather than enabled.
        /// </summary>
        private void ShowContents()
        {
            this.BackgroundSprite.enabled = true;
            this.Button.enabled = true;
            this.ButtonColider.enabled = true;
            this.DisplayNameLabel.enabled = true;
            this.EventTexture.alpha = 1f;
        }

        private void HideContents()
        {
            this.BackgroundSprite.enabled = false;
            this.Button.enabled = false;
            this.ButtonColider.enabled = false;
            this.DisplayNameLabel.enabled = false;
            this.EventTexture.alpha = 0f;
        }

        /// <summary>
        /// The 124-pixel size is a fixed constant; the atlas sprite fetched here does not feed the
        /// result. x = index * (124 + SpacingWidth + 24) + 62. Other types add (2 - index) * 40 to
        /// x and sit at y = -12.4. With SpacingWidth 10 and index 1: 1 * 158 + 62 = 220 for Inn or
        /// None, and 260 for other types.
        /// </summary>
        public void InitializePosition()
        {
            var atlasSprite = this.BackgroundSprite.GetAtlasSprite();
            var atlasSpriteHeight = 124;
            var atlasSpriteWidth = 124;

            if (this.Spec.CategoryType == MenuCategoryType.Inn || this.Spec.CategoryType == MenuCategoryType.None)
            {
                this.transform.localPosition = new Vector3((this.CategoryIndex * (atlasSpriteWidth + this.ParentMenuControl.SpacingWidth + 24)) + (atlasSpriteWidth / 2), 0);
            }
            else
            {
                this.transform.localPosition = new Vector3((this.CategoryIndex * (atlasSpriteWidth + this.ParentMenuControl.SpacingWidth + 24)) + (atlasSpriteWidth / 2) + (2 - this.CategoryIndex) * 40, -atlasSpriteHeight * 0.1f);
            }

            // Item positions are re-derived here because they depend on the category being laid
            // out.
            this.InitializeMenuItemPositions();
        }

        /// <summary>
        /// Gives each item its list position as ItemIndex. AddItem re-runs this after every sort,
        /// so indices always match list order.
        /// </summary>
        private void InitializeMenuItemPositions()
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                this.items[i].InitializePosition(i);
            }
        }

        /// <summary>
        /// Only CashShop and Inn expand their items. Guild shows a notice, and Management and Quest
        /// open a window directly. Any other type, None included, does nothing here.
        /// </summary>
        public void ShowMenuItems()
        {
            switch (this.Spec.CategoryType)
            {
                case MenuCategoryType.CashShop:
                    // While the shop content is locked, the items stay collapsed and the method
                    // leaves at once.
                    if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.CashShop, true) == true)
                    {
                        return;
                    }

                    for (int i = 0; i < this.items.Count; i++)
                    {
                        this.items[i].ShowAndAnimation();
                    }

                    return;
                case MenuCategoryType.Guild:
                    UiWinSimpleNotification.CreateA1(ConstString.UI_CannotRequestPopUp_NotImplementedGuild);
                    return;
                case MenuCategoryType.Inn:
                    for (int i = 0; i < this.items.Count; i++)
                    {
                        this.items[i].ShowAndAnimation();
                    }

                    return;
                case MenuCategoryType.Management:
                    UiWinHeroManagement.Create(null);
                    return;
                case MenuCategoryType.Quest:
                    UiWinQuest.Create();
                    return;
            }
        }

        /// <summary>
        /// Hides every item regardless of type. It is harmless for types whose items were never
        /// shown.
        /// </summary>
        public void HideMenuItems()
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                this.items[i].HideAndAnimation();
            }
        }

        /// <summary>
        /// A MenuItemType may exist only once across all categories of the parent control; a repeat
        /// throws before anything is created.
        /// </summary>
        public MenuItem AddItem(MenuItemInfo menuItemInfo)
        {
            MenuCategory[] categoryList = this.ParentMenuControl.CategoryList;
            
            for (int i = 0; i < categoryList.Length; i++)
            {
               if (categoryList[i].items.FirstOrDefault(r => r.MenuItemType == menuItemInfo.MenuItemType) != null)
               {
                   throw new Exception("MenuItem Already Added. UniqueName: " + menuItemInfo.UniqueName);
               }
            }

            // MenuItem.Create positions the item before it is in the list. The re-sort and
            // InitializeMenuItemPositions below then redo every index and depth with the final
            // count.
            var menuItem = MenuItem.Create(this.ParentMenuControl, this, menuItemInfo);

            this.items.Add(menuItem);

            // OrderBy sorts ascending and keeps insertion order for equal Order values; the sorted
            // result replaces the list.
            this.items = this.items.OrderBy(r => r.Order).ToList();

            this.InitializeMenuItemPositions();
            // The first added item is what makes a category visible.
            this.ShowContents();

            return menuItem;
        }

        /// <summary>
        /// Looks only in this category and returns false if the type is not here. Each successful
        /// call attaches one more handler, so registering twice for a type runs the action twice
        /// per click.
        /// </summary>
        public bool TryAddMenuItemEvent(MenuItemType menuItemUniqueType, Action action)
        {
            var item = this.items.FirstOrDefault(r => r.MenuItemType == menuItemUniqueType);
            if (item != null)
            {
                item.Clicked += clickedItem => 
                    {
                        action.Invoke();
                    };

                return true;
            }

            return false;
        }

        /// <summary>
        /// Clearing one item's flag recomputes the category badge, which stays on while any other
        /// item still has a new event.
        /// </summary>
        public bool TryClearNewEvent(MenuItemType menuItemUniqueType)
        {
            var item = this.items.FirstOrDefault(r => r.MenuItemType == menuItemUniqueType);
            if (item != null)
            {
                item.HasNewEvent = false;
                this.CheckNewEvents();

                return true;
            }

            return false;
        }

        public bool TrySetNewEvent(MenuItemType menuItemUniqueType)
        {
            var item = this.items.FirstOrDefault(r => r.MenuItemType == menuItemUniqueType);
            if (item != null)
            {
                item.HasNewEvent = true;
                this.CheckNewEvents();
                return true;
            }

            return false;
        }

        public bool TryCheckNewEvent(MenuItemType menuItemUniqueType)
        {
            var item = this.items.FirstOrDefault(r => r.MenuItemType == menuItemUniqueType);
            if (item != null)
            {
                return item.HasNewEvent;
            }

            return false;
        }

        public bool HasMenuItem(MenuItemType menuItemUniqueType)
        {
            return this.items.Any(r => r.MenuItemType == menuItemUniqueType);
        }

        /// <summary>
        /// Tapping the selected category passes -1 to deselect it; tapping any other category
        /// selects that one.
        /// </summary>
        public void OnClickCategorySelectButton()
        {
            if (this.Selected == false)
            {
                this.ParentMenuControl.SelectCategory(this.CategoryIndex);
            }
            else
            {
                this.ParentMenuControl.SelectCategory(-1);
            }
        }

        /// <summary>
        /// Any single flagged item turns the category badge on. An empty list or no flagged item
        /// turns it off.
        /// </summary>
        public void CheckNewEvents()
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                var nextMenuItem = this.items[i];
                if (nextMenuItem.HasNewEvent == true)
                {
                    this.HasNewEvents = true;
                    return;
                }
            }

            this.HasNewEvents = false;
        }

        #region Event Tweens

        /// <summary>
        /// Only the None-type category shows the event texture, and only while one of the two
        /// package events is active. The texture is loaded once, when none is assigned, through a
        /// coroutine hosted on the ResourceManager.
        /// </summary>
        private void CheckEventTextureTween()
        {
            if (this.Spec.CategoryType == MenuCategoryType.None)
            {
                AccountData account = GameInstance.Instance.PlayerData.AccountData;
                EventInfo eventInfo = account.EventInfo;

                if (CommonCalculator.IsEventActivated(eventInfo, LimitedEventType.Packages) || CommonCalculator.IsEventActivated(eventInfo, LimitedEventType.Packages_Ep10) == true)
                {
                    if (this.EventTexture.mainTexture == null)
                    {
                        GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(this.EventTexture, "ui_img_shop_event"));
                    }

                    this.SetEventTextureTween();
                }
                else
                {
                    this.EventTexture.mainTexture = null;
                }
            }
            else
            {
                this.EventTexture.mainTexture = null;
            }
        }

        /// <summary>
        /// Builds a repeating pulse: wait 0.5 s, grow to 1.15 over 1/6 s, shrink to 0.95, return to
        /// 1, then restart. Each cycle lasts about 1 s.
        /// </summary>
        private void SetEventTextureTween()
        {
            var transformCache = this.EventTexture.transform;
            float scaleTime = 1 / 6f;

            // Restarting mid-pulse kills the live stage and snaps the scale back to 1, so pulses
            // never stack or begin from a distorted size.
            if (this.CurrentTween != null && this.CurrentTween.isComplete == false)
            {
                this.CurrentTween.Kill();
                this.CurrentTween = null;

                transformCache.localScale = Vector3.one;
            }

            this.CurrentTween = null;
            this.CurrentTween = HOTween.To(
                 transformCache,
                 scaleTime,
                       new TweenParms().Prop("localScale", new Vector3(1.15f, 1.15f, 1))
                       .Delay(0.5f)
                       .OnComplete(() =>
                       {
                           // Each OnComplete swaps CurrentTween to the next stage, so the restart
                           // check above always sees the stage that is running.
                           this.CurrentTween = HOTween.To(
                                 transformCache,
                                 scaleTime,
                                       new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 1))
                                       .OnComplete(() =>
                                       {
                                           this.CurrentTween = HOTween.To(
                                               transformCache,
                                               scaleTime,
                                               new TweenParms().Prop("localScale", Vector3.one).OnComplete(() =>
                                               {
                                                   this.SetEventTextureTween();
                                               }));
                                       }));
                       }));
        }
        #endregion
    }

    /// <summary>
    /// Flat data for MenuCategory.Create, resolved from a MenuCategorySpec.
    /// </summary>
    public class MenuCategoryInfo
    {
        public string UniqueName { get; set; }
        public string DisplayName { get; set; }
        public string SpriteName { get; set; }
        public MenuCategorySpec Spec { get; set; }

        /// <summary>
        /// DisplayName is looked up in the category language table by the spec's UiNameId. The
        /// other fields are copied from the spec.
        /// </summary>
        public static MenuCategoryInfo Create(MenuCategorySpec spec)
        {
            return new MenuCategoryInfo()
            {
                UniqueName = spec.UniqueName,
                DisplayName = GameInstance.Instance.MenuCategoryLangSpec.FindByName(spec.UiNameId),
                SpriteName = spec.ButtonIconName,
                Spec = spec
            };
        }
    }
}
