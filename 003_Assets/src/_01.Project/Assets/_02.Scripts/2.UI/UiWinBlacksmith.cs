/*
 * Runs the blacksmith window, whose LayerTabController holds eight tabs in two groups and switches
 * between the disassemble, reinforce, evolution, modify and reclassify panels. The three Create
 * methods push or reuse the window, label the tabs, fill the title and lock overlays, and register
 * callbacks on the shared bottom menu. OnClosingEvent removes those callbacks. Start, tab clicks
 * and Refresh all go through OnTabSelected, where TabForward and TabBackward only flip the visible
 * group and redirect to Modify or Disassemble. An item given to an entry point is held in
 * PreSelectedItem, and only the reinforce and evolution panels receive it.
 */
using Assets._02.Scripts.UI2.Win.WinItemManagement;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinBlacksmith : UiWindow
{
    /// <summary>
    /// Member order is the tab index, because casts between TabList and int assume Disassemble is
    /// tab 0 and TabBackward is tab 7. Inserting or reordering members shifts every tab.
    /// </summary>
    public enum TabList
    {
        Disassemble,
        Reinforce,
        Evolution,
        TabForward,
        Modify,
        Reclassify,
        /// <summary>
        /// Tab 6 gets an empty label and has no case in OnTabSelected, so selecting it only records
        /// it as currentTab.
        /// </summary>
        Empty,
        TabBackward
    }

    public LayerTabController TabController;

    public UiWinItemDisassemble DisassembleWin;
    public UiWinItemReinforce ReinforceWin;
    public UiWinItemEvolution EvolutionWin;
    public UiWinItemModifyOption ModifyWin;
    public UiWinItemReclassify ReclassifyWin;

    public GameObject EvolutionLock;
    public GameObject TabLock;

    /// <summary>
    /// Filled by InitLevelInfo and passed on by OnMoreInfoButtonClicked, so one of the Init methods
    /// must run first.
    /// </summary>
    private LevelData targetLevel;

    /// <summary>
    /// The last tab that opened; a locked tab re-selects it so the tab bar keeps matching the open
    /// panel.
    /// </summary>
    private TabList currentTab;

    public UILabel MainTitleLabel;

    private ItemInstance PreSelectedItem;

    private void Awake()
    {
        this.TabController.SetTabButtonClickHandler(TabController_OnTabButtonClicked);
        this.TabController.SetCloseButtonClickHandler(OnButtonClicked_Base_Close);
    }

    /// <summary>
    /// Unity runs Start before the first frame update, after Create and its Init have set the
    /// selected tab, so the first panel opened follows that choice.
    /// </summary>
    private void Start()
    {
        OnTabSelected((TabList)this.TabController.SelectedTabIndex);
    }

    public static UiWinBlacksmith Create(long blacksmithLevelId)
    {
        UiWinBlacksmith result = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/WinBlacksmith") as UiWinBlacksmith;
        result.Init(blacksmithLevelId);
        // The main quest's Type11 dialog is shown on this path and the reinforce path, but not on
        // the modify path.
        MainQuestSpec currentQuestSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
        MainQuestDialogProcedure.ShowDialog(currentQuestSpec, MainQuestDescType.Type11, false);
        result.Show();
        return result;
    }

    public static UiWinBlacksmith CreateReinforceWinWith(ItemInstance item)
    {
        UiWindowStack windowStack = MainUiConnector.Instance.WindowStack;
        // If a blacksmith window is already on top of the stack it is reused instead of being
        // pushed again; Peek is reached only on a non-empty stack.
        if (windowStack.Count != 0)
        {
            UiWinBlacksmith uiWinBlacksmith = windowStack.Peek() as UiWinBlacksmith;
            if (uiWinBlacksmith != null)
            {
                uiWinBlacksmith.InitReinforceWith(item);
                uiWinBlacksmith.Show();
                return uiWinBlacksmith;
            }
        }
        UiWinBlacksmith result = windowStack.PushWindow("UI2/Window/Blacksmith/WinBlacksmith") as UiWinBlacksmith;
        result.InitReinforceWith(item);
        MainQuestSpec currentQuestSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
        MainQuestDialogProcedure.ShowDialog(currentQuestSpec, MainQuestDescType.Type11, false);
        result.Show();
        return result;
    }

    public static UiWinBlacksmith CreateModifyWinWith(ItemInstance item)
    {
        UiWindowStack windowStack = MainUiConnector.Instance.WindowStack;
        if (windowStack.Count != 0)
        {
            UiWinBlacksmith uiWinBlacksmith = windowStack.Peek() as UiWinBlacksmith;
            if (uiWinBlacksmith != null)
            {
                uiWinBlacksmith.InitModifyWith(item);
                uiWinBlacksmith.Show();
                return uiWinBlacksmith;
            }
        }
        UiWinBlacksmith result = windowStack.PushWindow("UI2/Window/Blacksmith/WinBlacksmith") as UiWinBlacksmith;
        result.InitModifyWith(item);
        result.Show();
        return result;
    }

    /// <summary>
    /// Uses the same labels as Init but selects Reinforce up front and shows group 1, which holds
    /// that tab; label indices follow TabList.
    /// </summary>
    private void InitReinforceWith(ItemInstance item)
    {
        PreSelectedItem = item;
        this.TabController.Initialize(8, (int)TabList.Reinforce);
        this.TabController.SetTabNameLabel(1, ConstString.UI_ItemReinforceMenuText);
        this.TabController.SetTabNameLabel(0, ConstString.UI_ItemDisassembleMenuText);
        this.TabController.SetTabNameLabel(2, ConstString.Ui_ItemSynthesisTab);
        this.TabController.SetTabNameLabel(3, ConstString.UI_LayerTab_TabForward);
        this.TabController.SetTabNameLabel(4, ConstString.UI_ItemModifyMenuText);
        this.TabController.SetTabNameLabel(5, ConstString.UI_LayerTab_ItemReclassify);
        this.TabController.SetTabNameLabel(6, string.Empty);
        this.TabController.SetTabNameLabel(7, ConstString.UI_LayerTab_TabBackward);
        InitLevelInfo();
        this.TabController.ShowGroup1();
    }

    /// <summary>
    /// Selects Modify and shows group 2, where Modify lives; the labels match InitReinforceWith.
    /// </summary>
    private void InitModifyWith(ItemInstance item)
    {
        PreSelectedItem = item;
        this.TabController.Initialize(8, (int)TabList.Modify);
        this.TabController.SetTabNameLabel(1, ConstString.UI_ItemReinforceMenuText);
        this.TabController.SetTabNameLabel(0, ConstString.UI_ItemDisassembleMenuText);
        this.TabController.SetTabNameLabel(2, ConstString.Ui_ItemSynthesisTab);
        this.TabController.SetTabNameLabel(3, ConstString.UI_LayerTab_TabForward);
        this.TabController.SetTabNameLabel(4, ConstString.UI_ItemModifyMenuText);
        this.TabController.SetTabNameLabel(5, ConstString.UI_LayerTab_ItemReclassify);
        this.TabController.SetTabNameLabel(6, string.Empty);
        this.TabController.SetTabNameLabel(7, ConstString.UI_LayerTab_TabBackward);
        InitLevelInfo();
        this.TabController.ShowGroup2();
    }

    /// <summary>
    /// Must run after TabController.Initialize, because SetNotiIcon writes into tab entries 1 to 4.
    /// The title joins the class name for the current blacksmith level with the level actor name.
    /// </summary>
    private void InitLevelInfo()
    {
        SetNotiIcon();

        LevelType type = LevelType.BlacksmithInn;
        targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(type);
        InnManagementSpec innManagementSpec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, type);

        this.MainTitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(innManagementSpec.ClassNameId) + " " +
                                   GameInstance.Instance.LevelActorNameLang.FindByName(targetLevel.Spec.UiId);
        // The overlays are only hidden here and never re-shown by this class.
        if (!ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.BlackSmith_Evo_Mod, false))
        {
            this.EvolutionLock.SetActive(false);
            this.TabLock.SetActive(false);
        }
    }

    private void Init(long blacksmithLevelId)
    {
        this.TabController.Initialize(8, 0);
        this.TabController.SetTabNameLabel(1, ConstString.UI_ItemReinforceMenuText);
        this.TabController.SetTabNameLabel(0, ConstString.UI_ItemDisassembleMenuText);
        this.TabController.SetTabNameLabel(2, ConstString.Ui_ItemSynthesisTab);
        this.TabController.SetTabNameLabel(3, ConstString.UI_LayerTab_TabForward);
        this.TabController.SetTabNameLabel(4, ConstString.UI_ItemModifyMenuText);
        this.TabController.SetTabNameLabel(5, ConstString.UI_LayerTab_ItemReclassify);
        this.TabController.SetTabNameLabel(6, string.Empty);
        this.TabController.SetTabNameLabel(7, ConstString.UI_LayerTab_TabBackward);
        InitLevelInfo();
    }

    private void SetNotiIcon()
    {
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnNewEventCleared(OnNewMarkCleared);
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnNewEventSet(OnNewMarkAdded);
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnMainQuestCleared(OnMainQuestCleared);

        // A new-event mark that already exists when the window opens is replayed, so tabs 3 and 4
        // show it at once.
        if (GameInstance.Instance.GlobalObjects.InnBottomMenu.HasNewEvent(MenuItemType.Blacksmith))
        {
            OnNewMarkAdded(MenuItemType.Blacksmith);
        }

        // Indices 2 and 1 are the Evolution and Reinforce tabs, each checked against its own
        // unlock mission key.
        if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.InNPlay,
            PubRareRequestMissionType.FunctionUnlock, "Evolution"))
        {
            this.TabController.TabList[2].SetMainQuestNoti();
        }

        if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.InNPlay,
            PubRareRequestMissionType.FunctionUnlock, "Reinforce"))
        {
            this.TabController.TabList[1].SetMainQuestNoti();
        }
    }

    protected override void OnClosingEvent()
    {
        base.OnClosingEvent();

        GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnNewEventCleared();
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnNewEventSet();
        GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnMainQuestCleared();
    }

    private void OnNewMarkAdded(MenuItemType type)
    {
        if (type == MenuItemType.Blacksmith)
        {
            // Both TabForward and Modify carry the mark, so it is visible from either tab group.
            this.TabController.TabList[3].SetCompleteNoti();
            this.TabController.TabList[4].SetCompleteNoti();
        }
    }

    private void OnNewMarkCleared(MenuItemType type)
    {
        if (type == MenuItemType.Blacksmith)
        {
            this.TabController.TabList[3].ClearCompleteNoti();
            this.TabController.TabList[4].ClearCompleteNoti();
        }
    }

    private void OnMainQuestCleared()
    {
        this.TabController.TabList[2].ClearMainQuestNoti();
        this.TabController.TabList[1].ClearMainQuestNoti();
    }

    private void TabController_OnTabButtonClicked(LayerTab layerTab)
    {
        OnTabSelected((TabList)layerTab.TabIndex);
    }

    private void OnTabSelected(TabList selectedTab)
    {
        // Copied before the switch because CloseAllTabs nulls PreSelectedItem; reading the field
        // afterwards would give the panels null.
        ItemInstance preSelected = PreSelectedItem;
        switch (selectedTab)
        {
            case TabList.Disassemble:
                CloseAllTabs();
                this.DisassembleWin.Initialize();
                break;
            case TabList.Reinforce:
                CloseAllTabs();
                this.ReinforceWin.Initialize();
                this.ReinforceWin.TrySelectIcon(preSelected);
                break;
            case TabList.Evolution:
                if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.BlackSmith_Evo_Mod, true))
                {
                    // A locked tab moves the bar back to currentTab and returns before currentTab
                    // is overwritten.
                    this.TabController.SetSelected((int)currentTab);
                    return;
                }
                CloseAllTabs();
                this.EvolutionWin.Initialize();
                this.EvolutionWin.TrySelectIcon(preSelected);

                // Cleared so a later Refresh or reselection does not preselect the same item
                // again.
                PreSelectedItem = null;
                break;
            case TabList.TabForward:
                if (ContentUnlockConditionChecker.IsContentLocked(MainQuestLockContentType.BlackSmith_Evo_Mod, true))
                {
                    this.TabController.SetSelected((int)currentTab);
                    return;
                }
                // Clicking tab 3 shows group 2, selects tab 4 and recurses with Modify, which
                // closes all panels and opens ModifyWin; both calls then store Modify as
                // currentTab.
                this.TabController.ShowGroup2();
                selectedTab = TabList.Modify;
                this.TabController.SetSelected((int)selectedTab);
                OnTabSelected(selectedTab);
                break;
            case TabList.Modify:
                CloseAllTabs();
                this.ModifyWin.Init();
                break;
            case TabList.Reclassify:
                CloseAllTabs();
                this.ReclassifyWin.Initialize();
                break;
            case TabList.TabBackward:
                // Mirrors TabForward without a lock check: it shows group 1 and recurses into
                // Disassemble.
                this.TabController.ShowGroup1();
                selectedTab = TabList.Disassemble;
                this.TabController.SetSelected((int)selectedTab);
                OnTabSelected(selectedTab);
                break;
        }

        currentTab = selectedTab;
    }

    private void CloseAllTabs()
    {
        this.DisassembleWin.CloseTab();
        this.ReinforceWin.CloseTab();
        this.EvolutionWin.CloseTab();
        this.ModifyWin.ClearList();
        this.ReclassifyWin.CloseTab();

        // Clearing the field here means only the panel opened in the current selection can receive
        // the item.
        PreSelectedItem = null;
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(targetLevel);
    }

    /// <summary>
    /// Re-runs selection for the current tab index, so the open panel is closed and initialized
    /// again.
    /// </summary>
    public override void Refresh()
    {
        OnTabSelected((TabList)this.TabController.SelectedTabIndex);
    }
}
