/*
 * Main training room window with four tabs: reinforce, evolution, skill enhance and training.
 * Awake wires the tab controller's handlers, and Create pushes the window, runs Init, which sets
 * the title, the tab names, the notification marks and the lock overlays, and then shows it. Start
 * opens whichever tab the controller has selected, and every later tab change goes through
 * OnTabSelected. Notification callbacks registered on the inn bottom menu in SetNotiIcon are
 * cleared again in OnClosingEvent.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinTrainingRoom : UiWindow
{
    /// <summary>
    /// The values match the tab controller's indices 0 to 3; tab indices are cast straight to this
    /// enum.
    /// </summary>
    enum TabList
    {
        Reinforce=0, // 강화
        Evolution, //진화
        SkillEnhance, //스킬강화
        Training
    }
    
    public UiWinTrainingRoomReinforceTab ReinforceTab;
    public UiWinTrainingRoomEvolutionTab EvolutionTab;
    public UiWinTrainingRoomSkillEnhanceTab SkillEnhanceTab;
    public UiWinTrainingRoomTrainingTab TrainingTab;
    
    public LayerTabController TabController;
    public UILabel MainTitleLabel;
    public GameObject EvolutionLock;
    public GameObject SkillLock;
    public GameObject TrainingLock;

    LevelData targetLevel;

    /// <summary>
    /// The last tab that opened successfully; a locked tab sends the controller's selection back to
    /// this value.
    /// </summary>
    TabList currentTab = TabList.Training;

    void Awake()
    {
        TabController.SetTabButtonClickHandler(TabController_OnTabButtonClicked);
        TabController.SetCloseButtonClickHandler(TabController_OnCloseButtonClicked);
    }

    public static UiWinTrainingRoom Create()
    {
        var windowObj = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/TrainingRoom/WinTrainingRoom");
        var component = windowObj as UiWinTrainingRoom;
        component.Init();
        component.Show();
        return component;
    }

    void Init()
    {
        var type = LevelType.TrainingRoom;
        targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(type);
        var spec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, type);
        MainTitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(spec.ClassNameId) + " " + GameInstance.Instance.LevelActorNameLang.FindByName(targetLevel.Spec.UiId);
        // Four tabs, in the same order as TabList.
        TabController.Initialize(4);
        TabController.SetTabNameLabel(0, ConstString.UI_TrainingRoom_ReinforceTabTitle);
        TabController.SetTabNameLabel(1, ConstString.UI_TrainingRoom_EvolutionTabTitle);
        TabController.SetTabNameLabel(2, ConstString.UI_TrainingRoom_SkillEnhanceTabTitle_Modified);
        TabController.SetTabNameLabel(3, ConstString.UI_TrainingRoom_TrainingHeroesTitle_Modified);

        SetNotiIcon();
        CheckLockedContents();
    }
    
    /// <summary>
    /// Registers callbacks on the shared bottom menu, which fire while this window is open;
    /// OnClosingEvent clears them.
    /// </summary>
    void SetNotiIcon()
    {
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnNewEventCleared(OnNewMarkCleared);

        GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnNewEventSet(OnNewMarkAdded);

        GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnMainQuestCleared(OnMainQuestCleared);

        // Shows a completion mark on the training tab at once when the menu already holds a new
        // event for the training room.
        if (GameInstance.Instance.GlobalObjects.InnBottomMenu.HasNewEvent(MenuItemType.TrainingRoom))
        {
            OnNewMarkAdded(MenuItemType.TrainingRoom);
        }

        // Tab indices: 1 is evolution, 0 is reinforce and 3 is training.
        if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.TrainingRoomLevelUp, PubRareRequestMissionType.LevelGuideMessageClick, "Evolution"))
        {
            TabController.TabList[1].SetMainQuestNoti();
        }

        if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.TrainingRoomLevelUp, PubRareRequestMissionType.LevelGuideMessageClick, "Reinforce"))
        {
            TabController.TabList[0].SetMainQuestNoti();
        }

        if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.TrainingRoomLevelUp, PubRareRequestMissionType.LevelGuideMessageClick, "Training"))
        {
            TabController.TabList[3].SetMainQuestNoti();
        }
    }

    protected override void OnClosingEvent()
    {
        base.OnClosingEvent();

        GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnNewEventCleared();
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnNewEventSet();
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnMainQuestCleared();
    }

    void OnNewMarkAdded(MenuItemType type)
    {
        if (type == MenuItemType.TrainingRoom)
        {
            TabController.TabList[3].SetCompleteNoti();
        }
    }

    void OnNewMarkCleared(MenuItemType type)
    {
        if (type == MenuItemType.TrainingRoom)
        {
            TabController.TabList[3].ClearCompleteNoti();
        }
    }

    /// <summary>
    /// Clears the main quest marks on the evolution, reinforce and training tabs; the skill tab
    /// never gets one in SetNotiIcon.
    /// </summary>
    void OnMainQuestCleared()
    {
        TabController.TabList[1].ClearMainQuestNoti();
        TabController.TabList[0].ClearMainQuestNoti();
        TabController.TabList[3].ClearMainQuestNoti();
    }

    void CheckLockedContents()
    {
        // One lock condition covers both evolution and skill enhance, so their overlays are always
        // shown or hidden together.
        if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.TrainingRoom_Evo_Skl, false))
        {
            // need evolution, skill unlock mission
            EvolutionLock.SetActive(true);
            SkillLock.SetActive(true);
        }
        else
        {
            EvolutionLock.SetActive(false);
            SkillLock.SetActive(false);
        }
    
        if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.TrainingRoom_Trn, false))
        {
            // need training unlock mission
            TrainingLock.SetActive(true);
        }
        else
        {
            TrainingLock.SetActive(false);
        }
    }

    void Start()
    {
        OnTabSelected((TabList)TabController.SelectedTabIndex);
    }
    
    void TabController_OnTabButtonClicked(LayerTab layerTab)
    {
        TabList selectedTab = (TabList)layerTab.TabIndex;
        OnTabSelected(selectedTab);
    }

    /// <summary>
    /// Each case first checks its unlock condition. A locked tab puts the controller back on
    /// currentTab and returns early, so currentTab does not change. Otherwise the other tabs are
    /// closed before the chosen tab is initialized.
    /// </summary>
    void OnTabSelected(TabList selectedTab, bool isRefresh = false)
    {
        switch (selectedTab)
        {
            // The reinforce tab has no unlock check.
            case TabList.Reinforce:
                {
                    ReinforceTab.CloseTab();
                    EvolutionTab.CloseTab();
                    SkillEnhanceTab.CloseTab();
                    ReinforceTab.Initialize();
                }
                break;
            case TabList.Evolution:
                {
                    if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.TrainingRoom_Evo_Skl, true))
                    {
                        TabController.SetSelected((int)currentTab);
                        return;
                    }
                    
                    ReinforceTab.CloseTab();
                    EvolutionTab.CloseTab();
                    SkillEnhanceTab.CloseTab();
                    EvolutionTab.Initialize();
                }
                break;
            case TabList.SkillEnhance:
                {
                    if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.TrainingRoom_Evo_Skl, true))
                    {
                        TabController.SetSelected((int)currentTab);
                        return;
                    }
                    
                    ReinforceTab.CloseTab();
                    EvolutionTab.CloseTab();
                    SkillEnhanceTab.CloseTab();
                    SkillEnhanceTab.Initialize();
                }
                break;
            case TabList.Training:
                {
                    if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.TrainingRoom_Trn, true))
                    {
                        TabController.SetSelected((int)currentTab);
                        return;
                    }
                    
                    // A refresh only re-reads the training rows' state. A normal selection closes
                    // the other tabs and rebuilds the list.
                    if (isRefresh)
                    {
                        TrainingTab.Refresh();
                    }
                    else
                    {
                        ReinforceTab.CloseTab();
                        EvolutionTab.CloseTab();
                        SkillEnhanceTab.CloseTab();
                        TrainingTab.Initialize();
                    }
                }
                break;
        }
        
        // Reached only when the chosen tab actually opened.
        currentTab = selectedTab;
    }

    public override void Refresh()
    {
        // Only the training tab treats this as a refresh; the other tabs are closed and
        // initialized again as on a normal tab click.
        OnTabSelected((TabList)TabController.SelectedTabIndex, true);
    }

    void TabController_OnCloseButtonClicked()
    {
        MainUiConnector.Instance.WindowStack.CloseTopWindow();
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(targetLevel);
    }
}
