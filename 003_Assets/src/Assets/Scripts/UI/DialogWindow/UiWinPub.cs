/*
 * Shows the pub window: a title built from the pub level's spec, the list of pub commissions, a
 * countdown to the next free refresh, and the current main quest through a
 * UiWinPubMainQuestController. Create pushes the window and runs Init, which binds the commission
 * list from PubRequestDataManager and starts a one-second timer chain. RefreshTimer re-registers
 * itself each tick, keeping the latest handle in timerEventIndex, until OnClickedCloseButton
 * deregisters it. A refresh, whether free when the timer runs out or paid with gems from the
 * button, ends in UpdatePubList with the new list from the data manager.
 */
using System;
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using gartaVel.Engine.Time;

/// <summary>
/// Window for the pub level; Create is the entry point that performs the required Init before the
/// window is shown.
/// </summary>
public class UiWinPub : UiWindow
{
    public UILabel MainTitleLabel;
    public UILabel PubSubTitleLabel;
    public UILabel RemainTimeLabel;
    public UiWinPubMainQuestController MainQuestController;

    public AdvenceListContent PubRequestList;

    public UILabel RefreshButtonLabel;
    public GameObject RefreshGemIcon;

    /// <summary>
    /// Main quest read in Init and handed to MainQuestController.Init.
    /// </summary>
    MainQuestSpec mainQuestSpec;
    /// <summary>
    /// Pub level found in Awake; used for the title and by the more-info button.
    /// </summary>
    private LevelData targetLevel;

    /// <summary>
    /// Player's pub request data, set in Init; the refresh methods and the timer read it, so they
    /// must not run before Init.
    /// </summary>
    PubRequestDataManager dataManager;

    /// <summary>
    /// Runs before Create calls Init, so it only sets labels that depend on the pub level, not on
    /// the commission data.
    /// </summary>
    private void Awake()
    {
        LevelType pubType = LevelType.Pub;
        // targetLevel supplies both the level number for the management spec lookup and the
        // Spec.UiId for the title's second half.
        targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(pubType);
        InnManagementSpec spec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, pubType);
        MainTitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(spec.ClassNameId) + " " + GameInstance.Instance.LevelActorNameLang.FindByName(targetLevel.Spec.UiId);
        PubSubTitleLabel.text = ConstString.UI_PubRequest;

        // Escape is routed to OnClickedCloseButton; closing this window resets it.
        ExternalInputController.Instance.SetEscapeKeyEvent(OnClickedCloseButton);

        RefreshButtonLabel.text = ConstString.UI_PubCommissionRefreshButtonLabel;
        // Shifts the label sideways to leave room for the gem icon turned on next.
        RefreshButtonLabel.transform.localPosition = new Vector3(13.5f, 0f, 0f);
        RefreshGemIcon.SetActive(true);
    }

    /// <summary>
    /// Pushes the prefab onto the window stack, initializes it, shows the current main quest's
    /// tutorial dialog and then shows the window; the cast result is used without a null check, so
    /// the prefab must carry a UiWinPub.
    /// </summary>
    public static UiWinPub Create()
    {
        UiWinPub window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Pub/WinPub") as UiWinPub;
        window.Init();
        MainQuestSpec mainQuestSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
        MainQuestDialogProcedure.ShowDialog(mainQuestSpec, MainQuestDescType.TutorialR, false, null);
        window.Show();
        return window;
    }

    /// <summary>
    /// Handle of the pending RefreshTimer event; each tick replaces it, and closing the window
    /// deregisters the latest one.
    /// </summary>
    long timerEventIndex;

    /// <summary>
    /// Order matters: dataManager and mainQuestSpec must be set before the list and the quest
    /// controller use them.
    /// </summary>
    public void Init()
    {
        this.dataManager = GameInstance.Instance.PlayerData.PubRequestDataManager;
        this.mainQuestSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
        UpdatePubList(this.dataManager.CurrentCommissionList);
        this.MainQuestController.Init(this.mainQuestSpec);
        // Registered at the current time, so the first countdown tick fires right away rather than
        // a second later.
        this.timerEventIndex = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(TimeManager.Now(), RefreshTimer);
    }

    /// <summary>
    /// Wraps each request in a PubListItem.Data, sorts the wrappers and hands them to the list
    /// view.
    /// </summary>
    public void UpdatePubList(List<PubRequest> requestList)
    {
        var itemList = new List<object>();

        for (var i = 0; i < requestList.Count; ++i)
        {
            var item = new PubListItem.Data();
            item.Request = requestList[i];
            itemList.Add(item);
        }

        // Order: purchased requests first; of the rest, open ones, then completed ones, then
        // canceled ones; equal groups by ascending Spec.Id. Example: a purchased request with Id 9
        // comes before an open one with Id 2, and an open one with Id 5 before a completed one
        // with Id 1.
        itemList.Sort((x, y) =>
            {
                var xData = x as PubListItem.Data;
                var yData = y as PubListItem.Data;
                if (xData.Request.IsPurchased)
                {
                    if (!yData.Request.IsPurchased)
                    {
                        return -1;
                    }
                }
                else
                {
                    if(yData.Request.IsPurchased)
                    {
                        return 1;
                    }

                    if (xData.Request.IsCanceled)
                    {
                        if (!yData.Request.IsCanceled)
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        if (yData.Request.IsCanceled)
                        {
                            return -1;
                        }

                        if (xData.Request.IsCompleted)
                        {
                            if (!yData.Request.IsCompleted)
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            if (yData.Request.IsCompleted)
                            {
                                return -1;
                            }
                        }
                    }
                }

                // Reached when both requests fall in the same group (two purchased, two canceled,
                // or two non-canceled with equal completion), so the spec id breaks the tie.
                return xData.Request.Spec.Id.CompareTo(yData.Request.Spec.Id);
            });

        this.PubRequestList.SetData(itemList);
    }

    /// <summary>
    /// useGem 0 is the free refresh; the callback redraws the list with whatever list the data
    /// manager returns.
    /// </summary>
    private void GetNewCommissionList(int useGem)
    {
        dataManager.RefreshCommissionList(useGem,
                                          x =>
                                              {
                                                  UpdatePubList(x);
                                              });
    }

    /// <summary>
    /// Ticks once a second: updates the countdown, asks for a free refresh when the free time has
    /// arrived, and schedules the next tick.
    /// </summary>
    private void RefreshTimer()
    {
        var timeSpan = dataManager.NextFreeCommissionTime.Subtract(TimeManager.Now());
        // Zero or negative means NextFreeCommissionTime is now or past, so a refresh costing no
        // gems is requested.
        if (timeSpan.TotalSeconds <= 0)
        {
            RefreshPubRequestForFree();
        }

        this.SetRemainTimeLabel(timeSpan);

        var now = TimeManager.Now();
        var nextSpan = now.AddSeconds(1);
        // The old event is dropped before a new one is registered, so only one tick is pending at
        // a time.
        GameInstance.Instance.RealTimeEventManager.DeregisterEvent(this.timerEventIndex, true);
        this.timerEventIndex = GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(nextSpan, RefreshTimer);
    }

    /// <summary>
    /// Writes the time left as whole hours and the minutes part into the refresh-time format
    /// string.
    /// </summary>
    private void SetRemainTimeLabel(TimeSpan remainTime)
    {
        // 600000000 ticks is one minute, so the truncated minutes round up: 30 seconds left
        // becomes 1:30 and shows as 0 hours 1 minute, and 1 h 59 m 10 s becomes 2 h 0 m 10 s and
        // shows as 2 hours 0 minutes.
        remainTime = remainTime.Add(new TimeSpan(600000000L));

        this.RemainTimeLabel.text = string.Format(ConstString.UI_MercenaryRefreshTimeLabel,
                                                  (int)remainTime.TotalHours,
                                                  remainTime.Minutes);
    }

    /// <summary>
    /// A paid refresh is offered only while PubRequestRefreshed is false; once it is true a limit
    /// notice is shown instead.
    /// </summary>
    public void OnRefreshButtonClicked()
    {
        if (!this.dataManager.PubRequestRefreshed)
        {
            RefreshPubRequest();
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_PubRequstRefreshLimitReached);
        }
    }

    /// <summary>
    /// Asks for confirmation and spends the fixed gem amount only if the player confirms; the null
    /// argument gives the dialog no cancel action.
    /// </summary>
    private void RefreshPubRequest()
    {
        // Fixed price of a paid refresh; the same value goes to the confirm dialog and to the
        // refresh request.
        var useGem = 60;
        var useGemText = string.Format(ConstString.UI_ConfirmGetNewCommissionWithUseGem, useGem);

        UiWinSimpleConfirmUseGem.Create(useGem,
                                        ConstString.UI_ConfirmGetNewCommissionWithUseGemModified,
                                        () => { GetNewCommissionList(useGem); },
                                        null);
    }

    /// <summary>
    /// Called from RefreshTimer when the countdown reaches zero.
    /// </summary>
    private void RefreshPubRequestForFree() { GetNewCommissionList(0); }

    public void OnMoreInfoButtonClicked() { UiWinMoreInfo.Create(targetLevel); }

    public void OnMainQuestClickedForTutorial() { this.MainQuestController.FakeStartForTutorial(); }

    /// <summary>
    /// Also the Escape handler set in Awake.
    /// </summary>
    public void OnClickedCloseButton()
    {
        // When this pub window is on top of the stack, stops the timer chain, releases Escape and
        // hides itself; if another window is on top, only that top window is closed, so Escape
        // closes a popup before the pub.
        if (MainUiConnector.Instance.WindowStack.Peek() as UiWinPub != null)
        {
            GameInstance.Instance.RealTimeEventManager.DeregisterEvent(this.timerEventIndex, true);
            ExternalInputController.Instance.ResetEscapeKeyEvent();
            Hide();
        }
        else
        {
            MainUiConnector.Instance.WindowStack.CloseTopWindow();
        }
    }
}
