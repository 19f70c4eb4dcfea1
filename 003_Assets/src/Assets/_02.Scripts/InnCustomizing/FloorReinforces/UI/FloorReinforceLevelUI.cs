/*
 * Shows the countdown gauge for one floor reinforcement and lets the player finish it early. While
 * the gauge flag is on, Update reads the reinforcement status from account data each frame, keyed
 * by the attached level's instance ID, and fills the bar and the label. Update turns the flag off
 * once the status is missing or the end time has passed. Show and Hide switch the contents, the
 * flag and the early-finish button together. The button handler works out the gem cost, asks for
 * confirmation and sends the completion request; its callback opens the result popup and hides
 * this view.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    public class FloorReinforceLevelUI : MonoBehaviour
    {
        public GameObject Contents;
        public UIProgressBar ProgressBar;
        public UILabel ProgressLabel;
        public LevelBaseUI BaseUI;
        public GameObject ImmediateButtonObject;

        /// <summary>
        /// Set by StartGauge and cleared by StopGauge, so it always changes together with the
        /// active state of the early-finish button.
        /// </summary>
        private bool needUpdateGauge;

        public void Hide()
        {
            Contents.SetActive(false);

            // 프로그래스바 업데이트 업도록 한다.
            StopGauge();
        }

        public void Show()
        {
            Contents.SetActive(true);

            // 프로그래스바 업데이트
            StartGauge();
        }

        // Update is called once per frame
        void Update()
        {
            if (needUpdateGauge == false)
                return;


            var level = BaseUI.AttachedLevelData;

            FloorReinforceStatusInfo statusInfo;
            // A level with no reinforcement entry leaves statusInfo null, and the gauge then stops
            // itself below.
            GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.TryGetValue(level.InstanceID, out statusInfo);

            if (statusInfo == null)
            {
                StopGauge();
                return;
            }

            var curTime = TimeManager.Now();
            var endTime = statusInfo.EndTime;
            // Once the end time is reached, the bar is pinned full and per-frame updates stop
            // until Show is called again.
            if (endTime <= curTime)
            {
                ProgressBar.value = 1;
                SetCompleteLabel();
                StopGauge();
                return;
            }

            var totalTimeSpan = endTime - statusInfo.BeginTime;
            var curTimeSpan = endTime - curTime;

            // Fill is elapsed over total time. For example, with begin 10:00, end 12:00 and now
            // 11:30, the total is 2h and 30m remain, giving 1 - 0.25 = 0.75.
            ProgressBar.value = 1 - (float)curTimeSpan.Ticks / (float)totalTimeSpan.Ticks;
            UpdateProgressLabel(curTimeSpan);
        }

        private void StartGauge()
        {
            // 프로그래스바 업데이트를 켜도록 한다.
            needUpdateGauge = true;
            ImmediateButtonObject.SetActive(true);
        }

        private void StopGauge()
        {
            // 프로그래스바 업데이트를 끄도록 한다.
            needUpdateGauge = false;
            ImmediateButtonObject.SetActive(false);
        }

        private void UpdateProgressLabel(global::System.TimeSpan time)
        {
            // Above one day, whole days are shown, rounded to the nearest by Convert.ToInt32 (2.6
            // days shows 3). Exactly one day or less falls through to the clock format.
            if (time.TotalDays > 1)
            {
                ProgressLabel.text = string.Format(ConstString.UI_DayTextFormat, global::System.Convert.ToInt32(time.TotalDays));
            }
            else
            {
                // The remaining ticks are wrapped as a date value only so they can be formatted as
                // HH:mm:ss.
                ProgressLabel.text = (new gartaVel.Engine.Time.UTCDateTime(time.Ticks)).ToString("HH:mm:ss");
            }
        }

        private void SetCompleteLabel()
        {
            // 완료!
            ProgressLabel.text = ConstString.Complete;
        }

        public void OnImmediateCompleteButtonClicked()
        {
            var level = BaseUI.AttachedLevelData;
            var levelType = level.Spec.Type;
            // Falls back to the current spec when there is no next one. Only its FloorLevelType is
            // used, to address the completion request.
            var spec = FloorReinforce.GetNextReinforceSpec(levelType);
            if(spec == null)
            {
                spec = FloorReinforce.GetCurrentReinforceSpec(levelType);
            }

            FloorReinforceStatusInfo statusInfo;
            GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.TryGetValue(level.InstanceID, out statusInfo);

            var curTime = TimeManager.Now();
            var endTime = statusInfo.EndTime;
            // A reinforcement that is still running costs gems and needs confirmation. One that
            // has already ended is completed at once for 0 gems.
            if (curTime < endTime)
            {
                // 즉시 완료 비용 구하기
                int needGem = FloorReinforce.GetImmediateEndRequireGem(statusInfo);

                // The gem check happens before the dialog opens. If the player lacks gems, the
                // not-enough popup is shown and no request is sent.
                if (needGem <= GameInstance.Instance.PlayerData.AccountData.GemCount)
                {
                    UiWinSimpleConfirmUseGem.Create(needGem, ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified, () =>
                    {
                        FloorReinforce.ImmediateEndFloorReinforce(spec.FloorLevelType, needGem, ShowResultPopUp);
                    },
                    null);
                }
                else
                {
                    //  젬 부족 팝업
                    CommonProcedure.CreateNotEnoughGemPopUp();

                }
            }
            else
            {
                FloorReinforce.ImmediateEndFloorReinforce(spec.FloorLevelType, 0, ShowResultPopUp);
            }

        }

        private void ShowResultPopUp()
        {

            var level = BaseUI.AttachedLevelData;
            var levelType = level.Spec.Type;
            // The spec is looked up again after the request returns, rather than reusing the one
            // chosen in the click handler.
            var spec = FloorReinforce.GetCurrentReinforceSpec(levelType);

            UiWinPopUpFloorReinforceResult.Create(spec);

            Hide();
        }

    }
}
