/*
 * Drives the HUD for a timed emergency request. Init resets the counter and shows the quest icon
 * and a "progress / goal" label. When the spec has a positive running time, Init also starts a
 * once-per-second countdown, and Update drains the time bar every frame. IncreaseProgress advances
 * a main quest's count and saves it to the player's main quest data; reaching the goal announces
 * success, stops the countdown and clears the request. If the finish time comes first, FailQuest
 * reports the failure to the server and cleans up in its response. questType doubles as the active
 * flag: once it is Invalid, both paths do nothing.
 */
using albeza;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using System.Collections;
using UnityEngine;

public class EmergencyRequestController : MonoBehaviour
{
    [HideInInspector]
    public enum QuestType
    {
        MainQuest,
        PubRequest,
        Invalid
    }

    public UILabel RemainTimeLabel;
    public UILabel ProgressLabel;
    public UIProgressBar TimeProgressBar;
    public UISprite QuestIcon;

    /// <summary>
    /// Seconds left for the bar, counted down per frame in Update, while finishTime separately
    /// drives the label and the failure check.
    /// </summary>
    float barTime;
    float durationTime;
    UTCDateTime finishTime;

    int progress;
    int goalcount;
    
    QuestType questType;

    public void Init(PubRequestSpec spec, QuestType type)
    {
        EmergencyRequestProcedure.SetForEmergencyRequest();

        questType = type;
        progress = 0;
        durationTime = spec.RunningTime;
        finishTime = TimeManager.Now().AddSeconds(durationTime);
		goalcount = spec.PlayingSpec.ClearConditionNum;

        QuestIcon.spriteName = spec.PlayingSpec.QuestBarIcon;
        ProgressLabel.text = string.Format("{0} / {1}", progress, goalcount);

        TimeProgressBar.value = 1;

        // A zero or negative running time means an untimed request: no countdown, an empty label,
        // and a bar that later follows progress instead of time.
        if (durationTime > 0)
        {
            StartCoroutine(Timer());
            barTime = durationTime;
        }
        else
        {
            RemainTimeLabel.text = string.Empty;
            TimeProgressBar.value = 0;
        }
    }

    public void IncreaseProgress()
    {
        if (questType == QuestType.MainQuest)
        {
            progress++;

            ProgressLabel.text = string.Format("{0} / {1}", progress, goalcount);
            GameInstance.Instance.PlayerData.MainQuestDataManager.SetCurrentProgress(progress);

            // Exact match: with a goal of 5 this fires on the fifth call, after which questType is
            // Invalid so later calls change nothing.
            if (progress == goalcount)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_EmergencySuccess);

                // Started on ActorController rather than this component, so the StopAllCoroutines
                // below, which only stops this component's Timer, does not cancel it.
                GameInstance.Instance.ActorController.StartCoroutine(EmergencyRequestProcedure.KillAllMonsters());
                
                StopAllCoroutines();
                questType = QuestType.Invalid;

                GameInstance.Instance.PlayerData.PubRequestDataManager.SetNewIcon();
                EmergencyRequestProcedure.ClearEmergencyRequest();
            }

            if (durationTime == 0)
            {
                // Untimed requests show completion as a fraction; the float cast avoids integer
                // division, so 3 of 10 gives 0.3 rather than 0.
                TimeProgressBar.value = (float)progress / goalcount;
            }
        }
    }

    void Update()
    {
        if (durationTime > 0)
        {
            // With a 60 s duration, after 15 s barTime is 45 and the bar reads 0.75.
            barTime -= Time.deltaTime;
            TimeProgressBar.value = barTime / durationTime;
        }
    }

    IEnumerator Timer()
    {
        UTCDateTime now = TimeManager.Now();
        while (true)
        {
            now = TimeManager.Now();
            if (finishTime <= now)
            {
                RemainTimeLabel.text = string.Empty;
                FailQuest();
                yield break;
            }

            UTCDateTime remainTime = new UTCDateTime((finishTime - now).Ticks);
            
            // Adding one second keeps the label from reading zero while a fraction of a second
            // still remains.
            RemainTimeLabel.text = remainTime.AddSeconds(1).ToString("mm:ss");
            yield return new WaitForSeconds(1);
        }
        
    }

    void FailQuest()
    {
        // Only main quests are reported; any other type, including Invalid after success, ends
        // without a request.
        if (questType == QuestType.MainQuest)
        {
            MainQuestDataManager dataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;

            var request = new ClearMainQuestInfo();
            request.InstanceID = dataManager.CurrentInstanceID;

            // Local instance and progress are reset only once the server answers, inside this
            // callback.
            GameInstance.Instance.Network.MainQuest.FailMainQuest(request, () =>
            {
                dataManager.SetCurrentInstanceID(0);
                dataManager.SetCurrentProgress(0);
                UiWinSimpleNotification.CreateA1(ConstString.UI_EmergencyFailed);
                GameInstance.Instance.ActorController.StartCoroutine(EmergencyRequestProcedure.KillAllMonsters());
                EmergencyRequestProcedure.ClearEmergencyRequest();
            });
        }
    }
}
