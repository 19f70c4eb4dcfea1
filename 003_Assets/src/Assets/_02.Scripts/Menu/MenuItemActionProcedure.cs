/*
 * Maps a MenuItemActionType to the static method that opens its window or room. GetMenuItemAction
 * returns the method as an Action, so private methods are reachable through it too. Types without
 * a case, and Guild, get DoNothing, which only logs. Some entry points are public but have no case
 * in the switch; they are reached only by calling them directly.
 */
namespace Assets._02.Scripts.Menu
{
    using Assets._02.Scripts.Friend;
    using Assets._02.Scripts.HeroManagement;
    using Assets._02.Scripts.InnCustomizing.FloorReinforces.UI;

    using Inn.Network.API.Definitions.Types;
    using Inn.View;

    using global::System;

    using UnityEngine;

    public static class MenuItemActionProcedure
    {
        /// <summary>
        /// Returns a delegate rather than running it, so the caller decides when the action fires,
        /// for example on an item's click.
        /// </summary>
        public static Action GetMenuItemAction(MenuItemActionType type)
        {
            switch (type)
            {
                case MenuItemActionType.Guild: return DoNothing;
                case MenuItemActionType.HeroInventory: return OpenHeroInventory;
                case MenuItemActionType.Blacksmith: return OpenBlacksmithRoom;
                case MenuItemActionType.Quest: return OpenQuestWindow;
                case MenuItemActionType.Restaurant: return OpenRestaurantRoom;
                case MenuItemActionType.TrainingRoom: return OpenTrainingRoom;
                case MenuItemActionType.Portal: return OpenPortal;
                case MenuItemActionType.Library: return OpenLibrary;
                case MenuItemActionType.GameRoom: return OpenGameRoom;
                case MenuItemActionType.AlchemyRoom: return OpenAlchemyRoom;
                case MenuItemActionType.Bedroom: return OpenBedroom;
                case MenuItemActionType.Pub: return OpenPub;
                case MenuItemActionType.Lobby: return OpenLobby;
                case MenuItemActionType.CashShop: return OpenCashShop;
                case MenuItemActionType.HonorShop: return OpenHonorShop;
                default: return DoNothing;
            }
        }

        public static void DoNothing()
        {
            DebugLath.Log("Not Implemented");
        }

        public static void OpenOptionWindow()
        {
        }

        public static void OpenScenarioDungeon()
        {
            MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.ScenarioDungeon);
        }

        /// <summary>
        /// The blacksmith window needs the InstanceID of the player's BLACKSMITH level, which is
        /// looked up first.
        /// </summary>
        public static void OpenBlacksmithRoom()
        {
            var blacksmithLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.BLACKSMITH);
            UiWinBlacksmith.Create(blacksmithLevel.InstanceID);
        }

        public static void OpenRestaurantRoom()
        {
            var restaurant = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.RESTAURANT);
            UiWinRestaurant.Create();
        }

        public static void OpenPortal()
        {
        }

        public static void OpenTrainingRoom()
        {
            UiWinTrainingRoom.Create();
        }

        public static void OpenQuestWindow()
        {
            UiWinQuest.Create();
        }

        public static void OpenMailBox()
        {
            UiWinMailBox.Create();
        }

        public static void OpenHeroInventory()
        {
            UiWinHeroManagement.Create(null);
        }

        public static void OpenLibrary()
        {
            UiWinInnManagement.Create();
        }

        private static void OpenPub()
        {
            var pubLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.PUB);
            UiWinPub.Create();
        }

        private static void OpenBedroom()
        {
            UiWinBedroom.Create();
        }

        private static void OpenAlchemyRoom()
        {
            UiWinAlchemyRoom.Create();
        }

        private static void OpenGameRoom()
        {
            UiWinSimpleNotification.CreateA1(ConstString.UIBottomMenu_NotImplemented);
        }

        private static void OpenLobby()
        {
            UiWinFriend.Create();
        }

        /// <summary>
        /// The cash shop always opens on its gacha page.
        /// </summary>
        private static void OpenCashShop()
        {
            UiWinCashShop.Create(ShopPageType.GachaShop);
        }

        private static void OpenHonorShop()
        {
            UIWinHonorShop.Create();
        }
    }
}
