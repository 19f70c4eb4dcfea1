/*
 * Builds the guerrilla stage list. It has three parts: a countdown label component, a controller
 * that turns open-stage infos into row data, and the row itself. The controller checks the row
 * whose StageSpecName equals the target spec's UniqueName. Each row resolves its spec by name,
 * restarts its countdown, and shows a x2 badge while a matching event runs. When its countdown
 * reaches the closing time, the row hides itself and sends null to the window's callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Spec;

public class UiWinPopUpGuerrillaStageSelectionRemainTimeControl : MonoBehaviour
{
    public UILabel RemainTimeLabel;

    /// <summary>
    /// Fired from SetRemainTimeUI once the closing time has passed.
    /// </summary>
    public event Action OnTerminated;

    UTCDateTime closingTime;
    /// <summary>
    /// Ends the Timer loop. It is set only when OnTerminated has a subscriber at the moment of
    /// expiry.
    /// </summary>
    private bool isTerminated = false;

    public bool IsTimeRemaining
    {
        get
        {
            UTCDateTime now = TimeManager.Now();
            return closingTime > now;
        }
    }

    public void Init(GuerrillaDungeonOpenInfo stageInfo)
    {
        // Closing time is the open time plus the duration. An open time of 12:00 with 90 minutes
        // gives 13:30.
        this.closingTime = stageInfo.OpenTime.AddMinutes(stageInfo.DurationInMinute);
        // Stopping first keeps a single Timer running even though the row calls Init every frame.
        StopAllCoroutines();
        StartCoroutine(Timer());
    }

    private IEnumerator<WaitForSeconds> Timer()
    {
        while (!isTerminated)
        {
            SetRemainTimeUI();
            yield return new WaitForSeconds(1.0f);
        }
        yield break;
    }

    private void SetRemainTimeUI()
    {
        UTCDateTime now = TimeManager.Now();

        TimeSpan timeSpan = closingTime - now;

        // Past closing, the label shows 00:00:00 in red. Without a subscriber the loop keeps
        // ticking and the event is never raised.
        if (closingTime < now)
        {
            timeSpan = TimeSpan.Zero;
            RemainTimeLabel.color = Color.red;

            if (OnTerminated != null)
            {
                isTerminated = true;
                OnTerminated();
            }
        }

        // Hours come from TotalHours, so long spans do not wrap at a day: 26 h 5 m 9 s prints as
        // 26:05:09.
        RemainTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(timeSpan.TotalHours), timeSpan.Minutes, timeSpan.Seconds);
    }
}

public class UiWinPopUpGuerrillaStageListController : MonoBehaviour
{
    public AdvenceListContent ListContents;

    public void AddListContents(List<GuerrillaDungeonOpenInfo> stageInfoList, GuerrillaDungeonStageSpec targetSpec, Action<GuerrillaDungeonStageSpec> action)
    {
        // Unity's overloaded equality makes a destroyed controller compare equal to null.
        if (this == null)
        {
            return;
        }

        if (stageInfoList == null)
        {
            return;
        }

        if (ListContents == null)
        {
            return;
        }

        var dataList = new List<object>();

        for (int i = 0; i < stageInfoList.Count; ++i)
        {
            var data = new UiWinPopUpGuerrillaStageListItem.Data();
            data.StageInfo = stageInfoList[i];
            // targetSpec is dereferenced for every item, so it must not be null when the list is
            // non-empty.
            data.IsChecked = data.StageInfo.StageSpecName == targetSpec.UniqueName;
            data.Action = action;
            dataList.Add(data);
        }

        ListContents.SetData(dataList);
    }

    public void Clear()
    {
        // Passing null to SetData empties the list.
        ListContents.SetData(null);
    }
}

public class UiWinPopUpGuerrillaStageListItem : BaseListItem
{
    public UILabel StageNameLabel;
    public UISprite CheckedSprite;
    public UILabel RemainTimeLabel;
    public UiWinPopUpGuerrillaStageSelectionRemainTimeControl RemainTimeControl;
    public UISprite ActivatedBackgroundSprite;
    public UISprite SelectedBackgroundSprite;

    public GameObject X2EventLabel;

    private bool isChecked = false;

    private Data ConnectedData;

    private GuerrillaDungeonStageSpec stageSpec;
    private GuerrillaDungeonStageSpec currentStageSpec;

    public class Data
    {
        public GuerrillaDungeonOpenInfo StageInfo;
        public bool IsChecked;
        public Action<GuerrillaDungeonStageSpec> Action;
    }

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as Data;

        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UiWinPopUpGuerrillaStageListItem.Data");
            return;
        }

        // The subscription lets expiry hide this row and tell the window.
        RemainTimeControl.OnTerminated += OnDurationExpired;

        Init(ConnectedData.IsChecked);
    }

    void Update()
    {

        isChecked = (currentStageSpec == stageSpec);
        Init(isChecked);
    }

    void Init(bool check)
    {
        GuerrillaDungeonOpenInfo stageInfo = ConnectedData.StageInfo;
        // The spec is looked up by name on each call. The as cast yields null if the entry is not
        // a GuerrillaDungeonStageSpec.
        stageSpec = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName(stageInfo.StageSpecName) as GuerrillaDungeonStageSpec;

        isChecked = check;

        StageNameLabel.text = StageSpecNameProcedure.FindUiName(stageSpec);

        RemainTimeControl.Init(ConnectedData.StageInfo);

        if (isChecked)
        {
            CheckedSprite.gameObject.SetActive(true);
            SelectedBackgroundSprite.gameObject.SetActive(true);
            ActivatedBackgroundSprite.gameObject.SetActive(false);
        }
        else
        {
            CheckedSprite.gameObject.SetActive(false);
            SelectedBackgroundSprite.gameObject.SetActive(false);
            ActivatedBackgroundSprite.gameObject.SetActive(true);
        }


        // The Gold x2 event is the default. Exp reward stages switch to the Exp x2 event. The
        // badge shows only while the flag is set and now is not past that event's end time.
        EventInfo eventInfo = GameInstance.Instance.PlayerData.AccountData.EventInfo;
        bool isPlayingGuerrillaEvent = eventInfo.GuerrillaGoldx2EventInfo.IsEvent;
        gartaVel.Engine.Time.UTCDateTime eventEndTime = eventInfo.GuerrillaGoldx2EventInfo.GMTEndTime;
        
        if (stageSpec.GuerrillaRewardType == GuerrillaRewardType.Exp)
        {
            isPlayingGuerrillaEvent = eventInfo.GuerrillaExpx2EventInfo.IsEvent;
            eventEndTime = eventInfo.GuerrillaExpx2EventInfo.GMTEndTime;
        }

        if (isPlayingGuerrillaEvent && (TimeManager.Now() <= eventEndTime))
        {
            X2EventLabel.SetActive(true);
        }
        else
        {
            X2EventLabel.SetActive(false);
        }

    }

    public void OnClickedItem()
    {
        CheckedSprite.gameObject.SetActive(true);

        if (ConnectedData.Action != null)
        {
            ConnectedData.Action(stageSpec);
        }
    }

    private void OnDurationExpired()
    {
        // A null spec reaches UiWinPopUpGuerrillaStageSelection.ListItemClicked, which leaves the
        // info panel empty.
        this.gameObject.SetActive(false);
        ConnectedData.Action(null);
    }

    public void Refresh(GuerrillaDungeonStageSpec targetSpec)
    {
        currentStageSpec = targetSpec;
    }
}
