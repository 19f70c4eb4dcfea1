/*
 * Friend window with three tabs. Create first syncs every friend's friendship value to the server,
 * then pushes the window prefab and shows it. Awake builds the title from the inn level, hooks up
 * the tab controller and selects FriendList. Each tab change calls Init on the chosen tab
 * controller and CloseTab on the other two, and reselecting the current tab does nothing.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

namespace Assets._02.Scripts.Friend
{
    public class UiWinFriend : UiWindow
    {
        // 순서 바꾸지 말 것
        public enum TabList
        {
            FriendList = 0,
            FindFriend = 1,
            PrepareAccept = 2,
            /// <summary>
            /// Passed as the first argument to TabController.Initialize, and also used as the
            /// starting currentTab.
            /// </summary>
            Invalid = 3
        }

        public LayerTabController TabController;
        public UILabel MainTitleLabel;

        public UIFriendList FriendListTabController;
        public UIFriendRequest FriendRequestTabController;
        public UIFriendPrepareAccept FriendPrepareAcceptTabController;

        private TabList currentTab;
        LevelData targetLevel;

        void Awake()
        {
            var targetLevelType = ClientConstants.LevelType_Inn;
            targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(targetLevelType);
            var spec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, targetLevelType);
            // The title is the inn management class name for the inn level's Level, a space, then
            // the level actor name.
            MainTitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(spec.ClassNameId) + " " + GameInstance.Instance.LevelActorNameLang.FindByName(targetLevel.Spec.UiId);

            TabController.SetTabButtonClickHandler(TabController_OnTabButtonClicked);
            TabController.SetCloseButtonClickHandler(OnButtonClicked_Base_Close);
            TabController.Initialize((int)TabList.Invalid, (int)TabList.FriendList);            
            // Needed before selecting FriendList. The field's default value is 0, which is
            // FriendList, so without this OnTabSelected would return early and the first tab would
            // never be initialised.
            currentTab = TabList.Invalid;
            OnTabSelected(TabList.FriendList);

            TabController.SetTabNameLabel((int)TabList.FriendList, ConstString.UI_FriendList);
            TabController.SetTabNameLabel((int)TabList.FindFriend, ConstString.UI_FriendRequest);
            TabController.SetTabNameLabel((int)TabList.PrepareAccept, ConstString.UI_FriendPrepareAccept);
        }

        public static void Create()
        {
            //우정수치 미니게임때 업데이트되서, 창을 생성하기전에 모든 친구의 우정수치 갱신을 하자.
            GameInstance.Instance.PlayerData.AccountData.FriendSyncronizer.SyncToServer(() =>
            {
                // The as cast gives null if the pushed window is not a UiWinFriend.
                var instance = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Friend/WinFriend") as UiWinFriend;
                instance.Show();
            });
        }

        void TabController_OnTabButtonClicked(LayerTab layerTab)
        {
            var type = (TabList)layerTab.TabIndex;
            OnTabSelected(type);
        }

        void OnTabSelected(TabList type)
        {
            // Re-clicking the open tab skips re-initialising it, and so skips its network refresh.
            if (type == currentTab)
                return;

            currentTab = type;

            // Invalid matches no case and only updates currentTab.
            switch (type)
            {
                case TabList.FriendList:
                    FriendListTabController.Init();
                    FriendRequestTabController.CloseTab();
                    FriendPrepareAcceptTabController.CloseTab();
                    break;
                case TabList.FindFriend:
                    FriendListTabController.CloseTab();
                    FriendRequestTabController.Init();
                    FriendPrepareAcceptTabController.CloseTab();
                    break;
                case TabList.PrepareAccept:
                    FriendListTabController.CloseTab();
                    FriendRequestTabController.CloseTab();
                    FriendPrepareAcceptTabController.Init();
                    break;
            }
        }

        public void OnMoreInfoButtonClicked()
        {
            UiWinMoreInfo.Create(targetLevel);
        }
    }
}
