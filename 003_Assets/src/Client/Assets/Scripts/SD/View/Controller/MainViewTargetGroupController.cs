/*
 * Routes swipes and direct view changes among the three main screens (Exploration, Inn,
 * ScenarioDungeon) and reacts once a change completes. Awake fills a ViewListManager with the
 * views in a fixed order, builds a ViewChangeProcessor around it and maps each ScreenType to its
 * view. Change requests look up the current view from MainUiConnector.Instance.CurrentView, turn
 * it into a list index and hand the move to the processor. The processor then calls OnViewChanged,
 * which updates CurrentView, sound, quest dialogs, bottom menus and subscribers.
 * isViewChangeBlocked gates the change and drag methods.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class MainViewTargetGroupController : MonoBehaviour
{
    //View
    public static MainViewTargetGroupController Instance;
    public ExplorationView ExplorationView;
    public InnView InnView;
    public ScenarioDungeonView ScenarioDungeonView;

    /// <summary>
    /// Holds the views in the order Exploration, Inn, ScenarioDungeon; the processor works on
    /// indices into this list, and screenTypeViewMap translates the ScreenType that MainUiConnector
    /// stores into those same view objects.
    /// </summary>
    private ViewListManager viewListManager;
    private ViewChangeProcessor viewChangeProcessor;

    //Action
    public event Action<ScreenType> OnViewChangedCustomHandler;
    /// <summary>
    /// Holds a single subscriber, because SetAction_ScreenTargetChanged assigns rather than adds.
    /// It is raised after every completed change and once by TurnOnInnViewOnInit.
    /// </summary>
    private event Action<ScreenType> screenTargetChanged;

    //State
    private bool isViewChangeBlocked;

    public bool IsViewChanging
    {
        get
        {
            // Before Awake has built the processor, no change can be running, so this reports
            // false instead of throwing.
            if(viewChangeProcessor == null)
            {
                return false;
            }

            return viewChangeProcessor.IsViewChanging;
        }
    }

    //ETC
    private System.Collections.Generic.Dictionary<ScreenType, ViewBase>    screenTypeViewMap= new System.Collections.Generic.Dictionary<ScreenType, ViewBase>();

    //Method
    public void BlockSwipe()
    {
        // Only the three ChangeTo methods and HorizontalMovementTemporally check this flag;
        // RevertHorizontalMovement and the init methods still run while it is set.
        isViewChangeBlocked = true;
    }

    public void UnblockSwipe()
    {
        isViewChangeBlocked = false;
    }

    #region MonoBehaviour

    void Awake()
    {
        Instance = this;

        // The list manager is filled before the processor is constructed with it, and the
        // processor callbacks are hooked before any change can be requested.
        viewListManager = new ViewListManager();
        InitViewListManager();

        viewChangeProcessor = new ViewChangeProcessor(transform, viewListManager);
        InitViewChangeProcessor();

        InitScreenTypeViewMap();                //화면 타입에 대한 매핑 등록
    }

    #endregion

    #region Init

    private void InitViewChangeProcessor()
    {
        viewChangeProcessor.OnViewChanging += OnViewChanging;
        viewChangeProcessor.OnViewChanged += OnViewChanged;
    }

    private void InitViewListManager()
    {
        viewListManager.AddView(ExplorationView);
        viewListManager.AddView(InnView);
        viewListManager.AddView(ScenarioDungeonView);
    }

    private void InitScreenTypeViewMap()
    {
        screenTypeViewMap[ScreenType.Exploration]     = ExplorationView ;
        screenTypeViewMap[ScreenType.Inn]         = InnView;
        screenTypeViewMap[ScreenType.ScenarioDungeon]   = ScenarioDungeonView;
    }

    public void InitViewsOnPlay()
    {
        // The Inn object is activated and shown first, and the dungeon's world map is prepared.
        // Then Inn is turned on as the starting screen, and the other two views are turned off.
        InnView.gameObject.SetActive(true);
        InnView.ShowView();
        ScenarioDungeonView.ShowWorldMap();

        TurnOnInnViewOnInit();

        ScenarioDungeonView.TurnOffView();
        ExplorationView.TurnOffView();
    }

    #endregion

    #region Change View

    //Accessor
    public ViewBase GetCurrnetView()
    {
        // Follows MainUiConnector's CurrentView, which only OnViewChanged updates in this class,
        // so during a transition this still returns the view being left.
        return GetView(MainUiConnector.Instance.CurrentView);
    }

    public ViewBase GetView(ScreenType type)
    {
        // The dictionary indexer throws KeyNotFoundException for any ScreenType other than the
        // three registered in InitScreenTypeViewMap.
        return screenTypeViewMap[type];
    }

    public UITexture GetCurrnetViewTexture()
    {
        return GetViewTexture(MainUiConnector.Instance.CurrentView);
    }

    public UITexture GetViewTextureOfLevel(LevelData lvData)
    {
        // ScreenTypeProcedure decides which screen a level belongs to, so the texture returned is
        // that screen's, whatever view is current.
        ScreenType viewType  = ScreenTypeProcedure.GetScreenType(lvData);
        return GetViewTexture(viewType);
    }

    public UITexture GetViewTexture(ScreenType type)
    {
        return screenTypeViewMap[type].Texture;
    }

    public void ResetViewTexture(RenderTexture newTexture, ScreenType screenType)
    {
        screenTypeViewMap[screenType].SetViewTexture(newTexture);
    }

    //Change View
    public void ChangeToNextRightView(bool usingTransition = true)
    {
        if (isViewChangeBlocked)
        {
            return;
        }

        var curView = screenTypeViewMap[MainUiConnector.Instance.CurrentView];

        // The processor moves relative to this index; the actual neighbour and the transition are
        // chosen inside ViewChangeProcessor.
        int index = viewListManager.GetIndexOfView(curView);
        viewChangeProcessor.ChangeViewToRight(index, usingTransition);
    }

    public void ChangeToNextLeftView(bool usingTransition = true)
    {
        if (isViewChangeBlocked)
        {
            return;
        }

        var curView = screenTypeViewMap[MainUiConnector.Instance.CurrentView];

        int index = viewListManager.GetIndexOfView(curView);
        viewChangeProcessor.ChangeViewToLeft(index, usingTransition);
    }

    public void ChangeViewTo(ScreenType to)
    {
        if (isViewChangeBlocked)
        {
            return;
        }

        var curView = screenTypeViewMap[MainUiConnector.Instance.CurrentView];
        int curIndex = viewListManager.GetIndexOfView(curView);

        var nextView = screenTypeViewMap[to];
        int nextIndex = viewListManager.GetIndexOfView(nextView);

        // Unlike the swipe methods, this passes no transition flag, so the processor's own default
        // applies.
        viewChangeProcessor.ChangeViewTo(curIndex, nextIndex);
    }

    #endregion

    #region handle callback

    public void OnViewChanged(ViewBase view)
    {
        // Reverse lookup from view to ScreenType; Enumerable.First throws
        // InvalidOperationException if the view is not one of the three mapped ones.
        var viewType = System.Linq.Enumerable.First(screenTypeViewMap, x => x.Value == view).Key;
        {
            // CurrentView must be updated before ActiveBottomMenu, which switches on it, and
            // before any accessor that callbacks may use.
            MainUiConnector.Instance.CurrentView = viewType;
            {
                GameInstance.Instance.SoundControl.OnSwipeInEnd(viewType);
            }

            if (screenTargetChanged != null)
            {
                screenTargetChanged(viewType);
            }

            // The dungeon and inn screens each show the current main quest's dialog of their own
            // kind and close all inn menus; Exploration shows no dialog.
            if (viewType == ScreenType.ScenarioDungeon)
            {
                MainQuestSpec spec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
                MainQuestDialogProcedure.ShowDialog(spec, MainQuestDescType.DungeonInnDialog);
                MenuPanel.Instance.InnMenuController.HideAllMenu();
            }
            else if (viewType == ScreenType.Inn)
            {
                MainQuestSpec spec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
                MainQuestDialogProcedure.ShowDialog(spec, MainQuestDescType.InnInnDialog);
                MenuPanel.Instance.InnMenuController.HideAllMenu();
            }

            ActiveBottomMenu();
        }

        // Raised after all built-in reactions, so custom handlers see the updated CurrentView and
        // menu state.
        if (OnViewChangedCustomHandler != null)
        {
            OnViewChangedCustomHandler(viewType);
        }
    }

    private void ActiveBottomMenu()
    {
        DungeonBottomMenu dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
        MenuControl innBottomMenu = GameInstance.Instance.GlobalObjects.InnBottomMenu;

        // Each branch toggles only when the wanted menu is not already showing, as reported by
        // MenuStatus. Exploration hides both menus every time.
        switch (MainUiConnector.Instance.CurrentView)
        {
            case ScreenType.Inn:
                if (!innBottomMenu.MenuStatus)
                {
                    innBottomMenu.ShowBottomMenu();
                    dungeonBottomMenu.HideBottomMenu();
                }
                break;
            case ScreenType.ScenarioDungeon:
                if (!dungeonBottomMenu.MenuStatus)
                {
                    innBottomMenu.HideBottomMenu();
                    dungeonBottomMenu.ShowBottomMenu();
                }
                break;
            case ScreenType.Exploration:
                innBottomMenu.HideBottomMenu();
                dungeonBottomMenu.HideBottomMenu();
                break;
        }
    }

    public void OnViewChanging(ViewBase view)
    {
    }

    public void HorizontalMovementTemporally(float value)
    {
        if (isViewChangeBlocked)
        {
            return;
        }

        // value is the drag delta in screen pixels: its sign picks the neighbour, and the group is
        // shifted by that delta scaled from screen width to view width.
        var scr = screenTypeViewMap[MainUiConnector.Instance.CurrentView];
        // Moving-flow
        //  [access next-view]
        //  [general movement of this-level-view]
        //  [movement of next-view]
        // -------------------------------------------------------------------------------------------------------------------------------

        // (1) access next-view
        var nextViewWrapper = viewListManager.GetRightNextView(scr, value < 0.0f);

        // (2) general movement of this-level-view
        // -------------------------------------------
        nextViewWrapper.TurnOnView();

        Vector3 localPos = Instance.transform.localPosition;
        // Example: value -100, scr.Width 1280, Screen.width 1920 moves the group about -66.7 units
        // to the left.
        localPos.x += value * scr.Width / Screen.width;
        Instance.transform.localPosition = localPos;

        // (3) movement of next-view
        var origTrans = scr.transform;
        var nextTrans = nextViewWrapper.transform;

        // For a leftward drag (negative value), the neighbour is placed to the right when it
        // currently sits left. Its centre goes half of both widths away: with the current view at
        // 0 and both widths 1280, it lands at 1280. A zero value repositions nothing, though the
        // neighbour has already been turned on.
        if (value < 0.0f)
        {
            if (nextTrans.localPosition.x < origTrans.localPosition.x)
            {
                Vector3 temp = nextTrans.localPosition;
                temp.x = origTrans.localPosition.x + (scr.Width + nextViewWrapper.Width) * 0.5f;
                nextTrans.localPosition = temp;
            }
        }
        else if (value > 0.0f)
        {
            if (nextTrans.localPosition.x > origTrans.localPosition.x)
            {
                Vector3 temp = nextTrans.localPosition;
                temp.x = origTrans.localPosition.x - (scr.Width + nextViewWrapper.Width) * 0.5f;
                nextTrans.localPosition = temp;
            }
        }
    }

    public void RevertHorizontalMovement(float value)
    {
        var scr = screenTypeViewMap[MainUiConnector.Instance.CurrentView];
        // The neighbour is found again from the sign of value, so callers must pass a value with
        // the same sign as the drag being undone.
        var nextViewWrapper = viewListManager.GetRightNextView(scr, value < 0.0f);
        viewChangeProcessor.RevertViewToOriginal(scr, nextViewWrapper);
    }

    #endregion

    public void TurnOnInnViewOnInit()
    {
        // Repeats the screen-changed and sound notifications that OnViewChanged gives, but leaves
        // CurrentView and the bottom menus alone.
        var view = screenTypeViewMap[ScreenType.Inn];
        view.TurnOnView();
        view.TurnOnUI();

        if (screenTargetChanged != null)
        {
            screenTargetChanged(ScreenType.Inn);
        }

        GameInstance.Instance.SoundControl.OnSwipeInEnd(ScreenType.Inn);
    }

    public void ChatBarButtonAction(Action<ViewBase> action)
    {
        // Adds to the processor's change event, so the action runs on every completed change
        // alongside OnViewChanged; nothing here removes it.
        viewChangeProcessor.OnViewChanged += action;
    }

    public void SetAction_ScreenTargetChanged(Action<ScreenType> action)
    {
        // Assignment replaces any earlier subscriber instead of adding to it.
        screenTargetChanged = action;
    }
}
