/*
 * Runs the owner-room management window with three tabs: profile, floor functions and
 * reinforcement. Awake builds the tab controller and its labels, registers the new-event and
 * main-quest callbacks on the inn bottom menu, and sets the title from the living room floor's
 * spec. Start initialises whichever tab is selected, and each tab click initialises the tab
 * chosen. OnClosingEvent removes the bottom-menu callbacks that SetNotiIcon registered. Refresh
 * updates all three tabs, whichever is showing.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    public class UiWinInnManagement : UiWindow
    {
        public UILabel TitleLabel;
        public LayerTabController TabController;
        public UiWinInnManagementUserInfoTab UserInfoTab;
        public UiWinInnManagementFloorFunctionTab FloorFunctionTab;
        public UiWinInnManagementReinforceTab ReinforceTab;

        public static UiWinInnManagement Create()
        {
            var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/InnManagement/WinInnManagement") as UiWinInnManagement;
            window.Show();
            return window;
        }

        /// <summary>
        /// The casts between TabList and tab indices rely on UserInfo = 0, InnInfo = 1 and
        /// Reinforce = 2, matching the three tabs made by Initialize(3).
        /// </summary>
        public enum TabList
        {
            UserInfo,
            InnInfo,
            Reinforce,
        }

        void Awake()
        {
            TabController.Initialize(3);
            TabController.SetTabNameLabel((int)TabList.UserInfo, ConstString.UI_InnInfoTabProfile);
            TabController.SetTabNameLabel((int)TabList.InnInfo, ConstString.UI_InnInfoTabTitle);
            TabController.SetTabNameLabel((int)TabList.Reinforce, ConstString.UI_FloorReinforceTabTitle);
            SetNotiIcon();
            TabController.SetTabButtonClickHandler(TabController_OnTabButtonClicked);
            TabController.SetCloseButtonClickHandler(OnButtonClicked_Base_Close);

            // The living room floor supplies the title. The same level is kept in targetLevel for
            // the more-info button.
            var multipleFloorLevelType = LevelType.Inn_LivingRoom;
            targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(multipleFloorLevelType);
            // The spec is looked up at the living room's current level, and its ClassNameId gives
            // the localised name placed before the room title.
            var innSpec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, multipleFloorLevelType);
            TitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(innSpec.ClassNameId)
                + " " + ConstString.UI_MainTitle_InnOwnerRoom;
        }

        /// <summary>
        /// Registers the callbacks first, then checks the library state once directly, so a mark
        /// that is already pending shows without waiting for a callback. A main-quest mark is added
        /// to the Reinforce tab when the checker asks for one.
        /// </summary>
        void SetNotiIcon()
        {
            GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnNewEventCleared(OnNewMarkCleared);
            GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnNewEventSet(OnNewMarkAdded);
            GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnMainQuestCleared(OnMainQuestCleared);
            if (GameInstance.Instance.GlobalObjects.InnBottomMenu.HasNewEvent(MenuItemType.Library))
            {
                OnNewMarkAdded(MenuItemType.Library);
            }

            if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.DefaultMode, PubRareRequestMissionType.InnSpecReinforcement, "InnOwnerRoom"))
            {
                TabController.TabList[(int)TabList.Reinforce].SetMainQuestNoti();
            }
        }

        /// <summary>
        /// Clears the three handlers that SetNotiIcon set, so the bottom menu no longer calls into
        /// this window after it closes.
        /// </summary>
        protected override void OnClosingEvent()
        {
            base.OnClosingEvent();
            GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnNewEventCleared();
            GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnNewEventSet();
            GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnMainQuestCleared();
        }

        /// <summary>
        /// Only library events matter here. They set or clear the completion mark on the Reinforce
        /// tab, and other menu types are ignored.
        /// </summary>
        void OnNewMarkAdded(MenuItemType type)
        {
            if (type == MenuItemType.Library)
            {
                TabController.TabList[(int)TabList.Reinforce].SetCompleteNoti();
            }
        }

        void OnNewMarkCleared(MenuItemType type)
        {
            if (type == MenuItemType.Library)
            {
                TabController.TabList[(int)TabList.Reinforce].ClearCompleteNoti();
            }
        }

        void OnMainQuestCleared()
        {
            TabController.TabList[(int)TabList.Reinforce].ClearMainQuestNoti();
        }

        /// <summary>
        /// Awake has already configured the tabs, so the tab the controller reports as selected can
        /// be initialised here.
        /// </summary>
        void Start()
        {
            OnTabSelected((TabList)TabController.SelectedTabIndex);
        }

        void TabController_OnTabButtonClicked(LayerTab layerTab)
        {
            OnTabSelected((TabList)layerTab.TabIndex);
        }

        /// <summary>
        /// A tab's Init runs each time that tab is selected, not just once. Values outside the
        /// three tabs do nothing.
        /// </summary>
        void OnTabSelected(TabList selectedTab)
        {
            switch (selectedTab)
            {
                case TabList.UserInfo:
                    UserInfoTab.Init();
                    break;
                case TabList.InnInfo:
                    FloorFunctionTab.Init();
                    break;
                case TabList.Reinforce:
                    ReinforceTab.Init();
                    break;
                default:
                    break;
            }
        }

        public void OnClickClose()
        {
            MainUiConnector.Instance.WindowStack.CloseTopWindow();
        }

        public override void Refresh()
        {
            UserInfoTab.Refresh();
            FloorFunctionTab.Refresh();
            ReinforceTab.Refresh();
        }

        /// <summary>
        /// Assigned in Awake and read only by OnMoreInfoButtonClicked.
        /// </summary>
        LevelData targetLevel;

        public void OnMoreInfoButtonClicked()
        {
            UiWinMoreInfo.Create(targetLevel);
        }
    }
}
