/*
 * Hosts the quest window with three tabs, one each for daily missions, weekly missions and
 * achievements, each backed by its own controller. Create pushes the window prefab onto the window
 * stack and shows it; Awake wires the tab bar and loads the starting tab. Picking a tab stores it
 * in CurrentTab and calls OnTabSelected. That method asks MissionManager for that quest type's
 * states from the server and, in the callback, rebuilds the matching controller's list and clears
 * the new marks for that type's specs. ShowNewIcon refreshes all three controllers and sets each
 * tab's completion badge from the controller's HasNew flag.
 */
using Inn.Network.API.Definitions.Spec;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiWinQuest : UiWindow
{
    #region 내부 열거형
    /// <summary>
    /// The values double as tab indices in TabController, so their order must match the tab
    /// buttons.
    /// </summary>
    public enum TabList
    {
        DailyMission = 0,
        WeeklyMission = 1,
        Achievement = 2,
    }

    #endregion

    #region 인스펙터 참조 변수

    public UILabel TitleText;
    public LayerTabController TabController;
    public UiWinDailyMissionController DailyMissionController;
    public UiWinWeeklyMissionController WeeklyMissionController;
    public UiWinAchievementController AchievementController;

    #endregion

    #region 내부 전역 변수
    /// <summary>
    /// Starts as DailyMission, the enum's zero value, which is why the OnTabSelected call in Awake
    /// loads the daily list first.
    /// </summary>
    private TabList CurrentTab;
    #endregion

    public static UiWinQuest Create()
    {
        UiWinQuest window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Quest/WinQuest") as UiWinQuest;
        
        window.Show();

        return window;
    }

    /// <summary>
    /// Handlers are registered and Initialize is called with the tab count before each tab label is
    /// set by its TabList index.
    /// </summary>
    void Awake()
    {
        TitleText.text = ConstString.UI_Quest_QuestWinTitleText;
        //탭 초기화
        TabController.SetTabButtonClickHandler(TabController_OnTabButtonClicked);
        TabController.SetCloseButtonClickHandler(TabController_OnCloseButtonClicked);
        TabController.Initialize(3);
        TabController.SetTabNameLabel((int)TabList.DailyMission, ConstString.UI_Quest_DailyMissionTabText);
        TabController.SetTabNameLabel((int)TabList.WeeklyMission, ConstString.UI_Quest_WeeklyMissionTabText);
        TabController.SetTabNameLabel((int)TabList.Achievement, ConstString.UI_Quest_AchievementTabText);
        
        // Loads the tab held in CurrentTab, which is DailyMission at this point.
        OnTabSelected();
        MissionManager missionManager = GameInstance.Instance.PlayerData.MissionManager;
    }

    public void SetNewRewardIconsOnTab()
    {
        MissionManager missionManager = GameInstance.Instance.PlayerData.MissionManager;

        bool isCurrentTab = false;
        bool canClear = false;

        isCurrentTab = CurrentTab == TabList.Achievement;
        canClear = missionManager.HasCanClearQuest(QuestSpec.Types.Achievement);

        isCurrentTab = CurrentTab == TabList.DailyMission;
        canClear = missionManager.HasCanClearQuest(QuestSpec.Types.Daily);

        isCurrentTab = CurrentTab == TabList.WeeklyMission;
        canClear = missionManager.HasCanClearQuest(QuestSpec.Types.Weekly);
    }

    void TabController_OnCloseButtonClicked()
    {
        CloseWindow();
    }

    /// <summary>
    /// Clicking the tab already shown does nothing, so no server request is repeated; otherwise the
    /// new tab is stored before OnTabSelected reads it.
    /// </summary>
    void TabController_OnTabButtonClicked(LayerTab layerTab)
    {
        TabList tabIndex = (TabList)layerTab.TabIndex;

        switch (tabIndex)
        {
            case TabList.DailyMission:
                if (CurrentTab == TabList.DailyMission)
                    break;

                CurrentTab = TabList.DailyMission;
                OnTabSelected();
                break;

            case TabList.WeeklyMission:
                if (CurrentTab == TabList.WeeklyMission)
                    break;

                CurrentTab = TabList.WeeklyMission;
                OnTabSelected();
                break;

            case TabList.Achievement:
                if (CurrentTab == TabList.Achievement)
                    break;

                CurrentTab = TabList.Achievement;
                OnTabSelected();
                break;
        }
    }

    /// <summary>
    /// The server fetch is asynchronous: the controller refresh and mark removal run only when its
    /// callback fires, while SetNewRewardIconsOnTab runs at once.
    /// </summary>
    void OnTabSelected()
    {
        switch (CurrentTab)
        {
            case TabList.DailyMission:
                GameInstance.Instance.PlayerData.MissionManager.GetMissionStatesFromServer(QuestSpec.Types.Daily, delegate
                {
                    DailyMissionController.Refresh();
                    RemoveAllNewMarks(GameInstance.Instance.QuestSpecManager.GetAllDailyMissionSpecs());
                });
                break;
            case TabList.WeeklyMission:
                GameInstance.Instance.PlayerData.MissionManager.GetMissionStatesFromServer(QuestSpec.Types.Weekly, delegate
                {
                    WeeklyMissionController.Refresh();
                    RemoveAllNewMarks(GameInstance.Instance.QuestSpecManager.GetAllWeeklyMissionSpecs());
                });
                break;
            case TabList.Achievement:
                GameInstance.Instance.PlayerData.MissionManager.GetMissionStatesFromServer(QuestSpec.Types.Achievement, delegate
                {
                    AchievementController.Refresh();
                    RemoveAllNewMarks(GameInstance.Instance.QuestSpecManager.GetAllAchievementSpecs());
                });
                break;
        }

        SetNewRewardIconsOnTab();
    }

    /// <summary>
    /// Badges are set from the controllers' current local data before the window is shown.
    /// </summary>
    public override void Show()
    {

        ShowNewIcon();
       
        
        base.Show();
    }

    /// <summary>
    /// Badges are updated from local data first, then a server fetch for the current tab starts,
    /// and its callback rebuilds that list again.
    /// </summary>
    public override void Refresh()
    {
        ShowNewIcon();
        OnTabSelected();
        base.Refresh();
    }

    /// <summary>
    /// Each controller's Refresh rebuilds its list and recomputes HasNew, so the badge checks below
    /// must come after the three calls.
    /// </summary>
    void ShowNewIcon()
    {
        DailyMissionController.Refresh();
        WeeklyMissionController.Refresh();
        AchievementController.Refresh();

        

        if (DailyMissionController.HasNew)
            TabController.TabList[(int)TabList.DailyMission].SetCompleteNoti();
        else
            TabController.TabList[(int)TabList.DailyMission].ClearCompleteNoti();

        if (WeeklyMissionController.HasNew)
            TabController.TabList[(int)TabList.WeeklyMission].SetCompleteNoti();
        else
            TabController.TabList[(int)TabList.WeeklyMission].ClearCompleteNoti();

        if (AchievementController.HasNew)
            TabController.TabList[(int)TabList.Achievement].SetCompleteNoti();
        else
            TabController.TabList[(int)TabList.Achievement].ClearCompleteNoti();

    }

    /// <summary>
    /// Removes from NewQuestStorage every id in specs that it currently holds; the stored list is
    /// read once before the loop, and ids not present are skipped.
    /// </summary>
    void RemoveAllNewMarks(QuestSpec[] specs)
    {
        var questSpecManager = GameInstance.Instance.QuestSpecManager;

        List<int> data = GameInstance.Instance.PlayerData.LocalStorage.NewQuestStorage.GetDataList();
        for (int i = 0; i < specs.Length; i++)
        {
            int id = specs[i].Id;
            if (data.Contains(id))
            {
                GameInstance.Instance.PlayerData.LocalStorage.NewQuestStorage.Remove(id);
            }
        }
    }

    void CloseWindow()
    {
        MainUiConnector.Instance.WindowStack.CloseTopWindow();
    }

    /// <summary>
    /// Maps only Gold and Gem to display text; any other type returns "??".
    /// </summary>
    public static string GetRewardTypeString(QuestSpec.RewardTypes type)
    {
        switch (type)
        {
            case QuestSpec.RewardTypes.Gold:
                return ConstString.Gold;

            case QuestSpec.RewardTypes.Gem:
                return ConstString.Gem;
        }

        return "??";
    }

    /// <summary>
    /// Selects the tab visually and sets CurrentTab directly, bypassing the click handler, then
    /// loads the achievement data.
    /// </summary>
    public void ShowAchievementTabForTutorial()
    {
        TabController.SetSelected((int)TabList.Achievement);
        CurrentTab = TabList.Achievement;
        OnTabSelected();
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(TitleText.text, "Quest_Achievement");
    }
}
