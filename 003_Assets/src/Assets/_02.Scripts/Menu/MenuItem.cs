/*
 * Drives one button stacked above a MenuCategory. It slides out from the category's origin and
 * fades in when shown, and reverses when hidden. Create fills it from a MenuItemInfo, maps its
 * MenuItemType to an inn LevelType, and starts it transparent unless its category is selected. Its
 * new-event flag drives both its own dot and, for inn rooms, the room's notification dot in the
 * scene. Taps raise Clicked, collapse the selected category, and refresh the category badge. Any
 * stacking or timing that depends on the item count relies on the parent's Items list being final,
 * which AddItem ensures.
 */
namespace Assets._02.Scripts.Menu
{
    using Assets._02.Scripts.System;

    using Holoville.HOTween;

    using Inn.Model;
    using Inn.Network.API.Definitions.PacketInfo;
    using Inn.Network.API.Definitions.Types;

    using global::System;

    using UnityEngine;

    public class MenuItem : MonoBehaviour
    {
        /// <summary>
        /// Raised first on every tap, before the category collapses. Handlers come from
        /// MenuCategory.TryAddMenuItemEvent.
        /// </summary>
        public event Action<MenuItem> Clicked;

        //// NOTE: 메뉴 아이템 타입 LevelType과 직접 연계해야 함
        public MenuItemType MenuItemType { get; private set; }

        public int Order { get; private set; }
        public string DisplayName { get; private set; }
        /// <summary>
        /// Room this item reflects in the scene. It stays None for types without a case in Create,
        /// and then only the item's own dot is updated.
        /// </summary>
        public LevelType levelType;


        /// <summary>
        /// Backing flag for HasNewEvent. Setting the property also updates the dots.
        /// </summary>
        private bool hasNewEvent = false;
        public bool HasNewEvent
        {
            get
            {
                return this.hasNewEvent;
            }
            set
            {
                this.hasNewEvent = value;
                this.UpdateNewIconSlot();
            }
        }

        public UISprite BackgroundSprite;
        public UIButton Button;
        public BoxCollider ButtonColider;
        public UILabel DisplayNameLabel;
        public UISprite MainQuestPoint;
        public UISprite NewEventPoint;
        public UITexture EventTexture;

        public MenuControl ParentMenuControl { get; private set; }
        public MenuCategory ParentCategory { get; private set; }
        public int ItemIndex { get; private set; }

        /// <summary>
        /// Full duration of the fades. Slide time is this value scaled by the item's position in
        /// the stack.
        /// </summary>
        private float animationTime = 0.5f;

        /// <summary>
        /// Target local position when shown, set by InitializePosition. When hidden the item rests
        /// at the origin.
        /// </summary>
        private Vector3 position;

        private Tweener CurrentTween;

        /// <summary>
        /// Collects the item's slide and fade tweens so each show or hide can stop the previous set
        /// first.
        /// </summary>
        private MultipleTweenHelper tweenHelper = new MultipleTweenHelper();

        void Awake()
        {
            this.MainQuestPoint.gameObject.SetActive(false);
            this.NewEventPoint.gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds the item under the category's transform, so positions are relative to the
        /// category button.
        /// </summary>
        public static MenuItem Create(MenuControl menuControl, MenuCategory parentCategory, MenuItemInfo menuItemInfo)
        {
            var menuItemObject = Instantiate(menuControl.PrefabMenuItem) as GameObject;
            menuItemObject.transform.parent = parentCategory.transform;
            menuItemObject.name = "MenuItem_" + menuItemInfo.UniqueName;
            menuItemObject.transform.localScale = new Vector3(1f, 1f, 1f);

            var menuItem = menuItemObject.GetComponent<MenuItem>();

            // The item whose UniqueName is "Pub" is also stored on the MenuControl for the
            // tutorial.
            if (menuItemInfo.UniqueName == "Pub")
            {
                menuControl.PubMenuItemForTutorial = menuItem;
            }

            menuItem.ParentCategory = parentCategory;
            menuItem.ParentMenuControl = menuControl;

            menuItem.DisplayName = menuItemInfo.DisplayName;
            menuItem.DisplayNameLabel.text = menuItem.DisplayName;
            menuItem.BackgroundSprite.spriteName = menuItemInfo.SpriteName;
            menuItem.Order = menuItemInfo.Order;
            menuItem.MenuItemType = menuItemInfo.MenuItemType;

            LevelType myLevelType = LevelType.None;

            switch (menuItem.MenuItemType) 
            {
                case MenuItemType.AlchemyRoom:      myLevelType = LevelType.ALCHEMY_ROOM;      break;
                case MenuItemType.Blacksmith:       myLevelType = LevelType.BLACKSMITH;        break;
                case MenuItemType.Restaurant:       myLevelType = LevelType.RESTAURANT;        break;
                case MenuItemType.TrainingRoom:     myLevelType = LevelType.TRAINING_ROOM;     break;
                case MenuItemType.GameRoom:         myLevelType = LevelType.GAME_ROOM;         break;
                case MenuItemType.Bedroom:          myLevelType = LevelType.BEDROOM;           break;
                case MenuItemType.Pub:              myLevelType = LevelType.PUB;               break;
                case MenuItemType.Library:          myLevelType = LevelType.LIBRARY;           break;
                case MenuItemType.Lobby:            myLevelType = LevelType.LOBBY;			   break;
            }
            
            menuItem.levelType = myLevelType;

            var atlasSprite = menuItem.BackgroundSprite.GetAtlasSprite();
            var width = atlasSprite.width;
            var height = atlasSprite.height;

            menuItem.BackgroundSprite.SetDimensions(width, height);
            menuItem.ButtonColider.size = new Vector3(width, height, 0);

            // An item added to a collapsed category starts fully transparent so it appears only
            // through ShowAndAnimation. One added to the selected category stays visible.
            if (parentCategory.Selected == false)
            {
                menuItem.DisplayNameLabel.alpha = 0;
                menuItem.BackgroundSprite.alpha = 0;
                menuItem.MainQuestPoint.alpha = 0;
                menuItem.NewEventPoint.alpha = 0;
                menuItem.EventTexture.alpha = 0;
            }

            // The index is provisional here, because the item is not yet in the parent list;
            // AddItem reassigns indices and depths afterward.
            menuItem.InitializePosition(0);
            // Applies the initial flag, which is false, so the dot, and the room's dot if a level
            // is found, start hidden.
            menuItem.UpdateNewIconSlot();
            menuItem.CheckEventTextureTween();

            return menuItem;
        }

        public void UpdateMainQuestIcon(bool value)
        {
            this.MainQuestPoint.gameObject.SetActive(value);
        }

        /// <summary>
        /// Stops any running tweens and snaps to the origin before sliding, so the show always
        /// starts from the category. Slide time is 0.5 * (ItemIndex + 1) / count. With 3 items,
        /// index 0 takes about 0.17 s and index 2 takes 0.5 s, so the items fan out together.
        /// </summary>
        public void ShowAndAnimation()
        {
            this.tweenHelper.KillAll();
            this.EventTexture.alpha = 1f;
            this.transform.localPosition = new Vector3(0, 0, 0);
            this.ChangeAlphaWithoutKillTween(1f);

            float ratio = (this.ItemIndex + 1) / (float)this.ParentCategory.Items.Length;
            this.tweenHelper.AddTweener(HOTween.To(this.transform, this.animationTime * ratio, new TweenParms().Prop("localPosition", this.position)));
        }

        /// <summary>
        /// Unlike show, this does not snap first. The item slides back from wherever it is, using
        /// the same index-scaled time, while the event texture vanishes at once.
        /// </summary>
        public void HideAndAnimation()
        {
            this.tweenHelper.KillAll();
            this.EventTexture.alpha = 0f;

            float ratio = (this.ItemIndex + 1) / (float)this.ParentCategory.Items.Length;
            this.ChangeAlphaWithoutKillTween(0f);
            this.tweenHelper.AddTweener(HOTween.To(this.transform, this.animationTime * ratio, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0))));
        }

        /// <summary>
        /// Fades four widgets over the full animation time without stopping the slide tween. The
        /// event texture is not included; callers set it instantly.
        /// </summary>
        private void ChangeAlphaWithoutKillTween(float alpha)
        {
            this.tweenHelper.AddTweener(HOTween.To(this.DisplayNameLabel, this.animationTime, new TweenParms().Prop("alpha", alpha)));
            this.tweenHelper.AddTweener(HOTween.To(this.BackgroundSprite, this.animationTime, new TweenParms().Prop("alpha", alpha)));
            this.tweenHelper.AddTweener(HOTween.To(this.MainQuestPoint, this.animationTime, new TweenParms().Prop("alpha", alpha)));
            this.tweenHelper.AddTweener(HOTween.To(this.NewEventPoint, this.animationTime, new TweenParms().Prop("alpha", alpha)));
        }

        /// <summary>
        /// y = 124 + SpacingHeight + index * (124 + SpacingHeight) * 0.75; the sizes are fixed
        /// constants, not the fetched sprites. With SpacingHeight 4: index 0 → 128, index 2 → 128 +
        /// 192 = 320. Depth counts down with the index. For 3 items, index 0 gets 30/31/32 and
        /// index 2 gets 10/11/12, so lower items draw over higher ones.
        /// </summary>
        public void InitializePosition(int index)
        {
            this.ItemIndex = index;

            var atlasSprite = this.BackgroundSprite.GetAtlasSprite();
            var atlasSpriteHeight = 124;

            var atlasSpriteCategory = this.ParentCategory.BackgroundSprite.GetAtlasSprite();
            var atlasSpriteCategoryHeight = 124;

            this.position = new Vector3(0, atlasSpriteCategoryHeight + this.ParentMenuControl.SpacingHeight + (this.ItemIndex * (atlasSpriteHeight + this.ParentMenuControl.SpacingHeight) * 0.75f), 0);
            // Resets to the origin, the collapsed rest point; the computed position is used only
            // as the show target.
            this.transform.localPosition = new Vector3(0, 0, 0);

            this.BackgroundSprite.depth = (this.ParentCategory.Items.Length - index) * 10;
            this.DisplayNameLabel.depth = ((this.ParentCategory.Items.Length - index) * 10) + 1;
            this.MainQuestPoint.depth = ((this.ParentCategory.Items.Length - index) * 10) + 2;
            this.NewEventPoint.depth = ((this.ParentCategory.Items.Length - index) * 10) + 2;
        }

        /// <summary>
        /// Keeps the item dot and the matching room's dot in the scene in step. The room is looked
        /// up through LevelManager by levelType, and its dot is touched only when a level is found.
        /// </summary>
        private void UpdateNewIconSlot()
        {
            if (this.HasNewEvent == true)
            {
                this.NewEventPoint.gameObject.SetActive(true);

                if (this.levelType != LevelType.None)
                {
                    LevelData levelData 		= GameInstance.Instance.PlayerData.LevelManager.FindLevel(this.levelType);

                    if (levelData != null)
                    {
                        LevelBaseUIForInn levelUi 	= levelData.LevelUi as LevelBaseUIForInn;
                        levelUi.NotiDotControl.ShowCompleteNotiDot();
                    }
                }
            }
            else
            {
                this.NewEventPoint.gameObject.SetActive(false);

                if (this.levelType != LevelType.None)
                {
                    LevelData levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(this.levelType);

                    if (levelData != null)
                    {
                        LevelBaseUIForInn levelUi = levelData.LevelUi as LevelBaseUIForInn;
                        levelUi.NotiDotControl.HideCompleteNotiDot();
                    }
                }
            }
        }

        /// <summary>
        /// Collapses the category only when it is selected. A click while collapsed still fires
        /// Clicked and refreshes the badges.
        /// </summary>
        public void OnClickedSelf()
        {
            if (this.Clicked != null)
            {
                this.Clicked(this);
            }

            if(this.ParentCategory.Selected == true)
            {
                this.ParentCategory.ParentMenuControl.SelectCategory(-1);
            }

            // Re-applies the current flag and recomputes the category badge after any handler that
            // may have cleared it.
            this.UpdateNewIconSlot();
            this.ParentCategory.CheckNewEvents();
        }

        #region event Tween
        /// <summary>
        /// Only the CashShop item shows the event texture, under the same package-event rule the
        /// None-type category uses. For any other item, or with no event active, the texture is
        /// cleared.
        /// </summary>
        private void CheckEventTextureTween()
        {
            if (this.MenuItemType == MenuItemType.CashShop)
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
        /// Same endless three-stage pulse as the category's. A 0.5 s pause is followed by 1.15,
        /// 0.95 and 1.0 scale steps of 1/6 s each, and then it restarts itself.
        /// </summary>
        private void SetEventTextureTween()
        {
            Transform transformCache = this.EventTexture.transform;
            float scaleTime = 1 / 6f;

            // Killing the live stage and resetting the scale keeps repeated calls from running two
            // pulses at once.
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
}
