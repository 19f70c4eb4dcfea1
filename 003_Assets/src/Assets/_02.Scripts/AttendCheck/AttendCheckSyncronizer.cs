/*
 * Keeps the attendance state in step with the server. Construction immediately requests updated
 * attendance info. If any reward has not yet been received, it has the server mail the reward and
 * refreshes the mailbox, then syncs again and shows the calendar. Each sync schedules another sync
 * at the server's next check time, so updates continue as a chain of timed events.
 */
using System;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Assets._02.Scripts.AttendCheck
{
    public class AttendCheckSyncronizer
    {
        public AttendInfo CurrentAttendInfo
        {
            get; private set;
        }
        /// <summary>
        /// Set to true when the calendar popup was due but a tutorial was playing, and to false
        /// when it was shown.
        /// </summary>
        public bool BlockedByTutorial;

        public AttendCheckSyncronizer()
        {
            Initialize();
        }

        private void Initialize()
        {
            GameInstance.Instance.Network.AttendCheck.UpdateAndGet(attendInfo =>
            {
                CurrentAttendInfo = attendInfo;

                var receivableRewardItem = attendInfo.RewardList.FirstOrDefault(r => r.IsReceived == false);
                if (receivableRewardItem != null)
                {
                    // Order matters: the mailbox refresh follows the reward mail, and the resync
                    // that picks up the received state comes before the popup.
                    TrySendRewardMail(() =>
                    {
                        SyncToServer(() =>
                        {
                            ShowCalanederPopup();
                        });
                    });
                }
                else
                {
                    // With nothing to claim, only the next timed sync is scheduled and no popup is
                    // shown.
                    RegisterUpdateEvent();
                }
            });
        }

        public void ShowCalanederPopup()
        {
            if (GameInstance.Instance.TutorialManager.IsPlayingTutorial == false)
            {
                BlockedByTutorial = false;
                UiWinAttendCheckCalender.Create();
            }
            else
            {
                BlockedByTutorial = true;
            }
        }

        private void TrySendRewardMail(Action callback)
        {
            GameInstance.Instance.Network.AttendCheck.TrySendRewardMail(() => 
            {
                // If game initialization is still running, the mailbox refresh and the callback
                // are deferred until its end event fires.
                if (GameInitializer.IsInitializeCoroutineEnd == false)
                { 
                    GameInitializer.InitializeCoroutineEnd += () => GameInstance.Instance.PlayerData.MailBox.UpdateNow(callback);
                }
                else
                {
                    GameInstance.Instance.PlayerData.MailBox.UpdateNow(callback);
                }
            });
        }

        private void SyncToServer(Action callback)
        {
            GameInstance.Instance.Network.AttendCheck.UpdateAndGet(attendInfo =>
            {
                CurrentAttendInfo = attendInfo;

                RegisterUpdateEvent();

                callback();
            });
        }

        /// <summary>
        /// Schedules a sync at NextCheckTime, and that sync calls this method again, so one pending
        /// event is kept per sync.
        /// </summary>
        private void RegisterUpdateEvent()
        {
            UTCDateTime nextCheckTime = CurrentAttendInfo.NextCheckTime;

            GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(nextCheckTime, () =>
            {
                SyncToServer(() => { });
            });
        }
    }
}
