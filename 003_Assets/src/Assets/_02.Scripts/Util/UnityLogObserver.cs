/*
 * Collects messages from the LoggerLT.NewMessage event into a queue and replays them when
 * UpdateMainThread is called. Each one is written to DebugLath by level, and some are sent to the
 * error report service. A lock on the instance guards the queue between the event handler and the
 * draining loop. Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using gartaVel.Engine.Log;

namespace Assets._02.Scripts.Util
{
    class UnityLogObserver:IDisposable
    {
        private Queue<LogContent> logQueue = new Queue<LogContent>();

        public UnityLogObserver()
        {
            LoggerLT.NewMessage += OnNewMessage;
        }

        private void OnNewMessage(LogTypes type, string message, gartaVel.Engine.Time.UTCDateTime time)
        {
            lock (this)
            {
                logQueue.Enqueue(new LogContent(){LogType = type, Message = message, time = time});
            }
        }

        /// <summary>
        /// Dequeues the oldest entry, so messages are replayed in arrival order; false means the
        /// queue is empty.
        /// </summary>
        private bool TryGetLastLog(out LogContent lastLog)
        {
            lock (this)
            {
                if (logQueue.Count >= 1)
                {
                    lastLog = logQueue.Dequeue();
                    return true;
                }
            }

            lastLog = null;
            return false;
        }

        public void UpdateMainThread()
        {
            LogContent logContent;

            while (TryGetLastLog(out logContent))
            {
                // Notice is shown as a warning, and Info is shown like Debug.
                switch (logContent.LogType)
                {
                    case LogTypes.Error:
                        DebugLath.LogError(logContent.Message);
                        break;
                    case LogTypes.Warning:
                        DebugLath.LogWarning(logContent.Message);
                        break;
                    case LogTypes.Debug:
                        DebugLath.Log(logContent.Message);
                        break;
                    case LogTypes.Info:
                        DebugLath.Log(logContent.Message);
                        break;
                    case LogTypes.Notice:
                        DebugLath.LogWarning(logContent.Message);
                        break;
                }


                // Every type except Debug and Notice is reported, and only when the account has a
                // non-empty API key.
                if (logContent.LogType != LogTypes.Debug && logContent.LogType != LogTypes.Notice
                    && string.IsNullOrEmpty(GameInstance.Instance.PlayerData.AccountData.APIKey) == false)
                {
                    if (GameInstance.Instance.PlayerData.AccountData.APIKey == string.Empty)
                    {
                        return;
                    }

                    // Success is ignored; a failed send logs a warning and returns Undecideable to
                    // the network layer.
                    GameInstance.Instance.Network.LogError.ReportError(logContent, (ret) =>
                    {
                        //ignore
                    }
                    , (failureType) =>
                    {
                        DebugLath.LogWarning(string.Format("ErrorMessageSendFailed:{0}", failureType.ToString()));
                        return Inn.Client.Network.RawClients.FailoverActions.Undecideable;
                    }
                    );
                }
            }
        }

        public void Dispose()
        {
            // Must be called for the handler to stop receiving messages once the observer is no
            // longer used.
            LoggerLT.NewMessage -= OnNewMessage;
        }
    }
}
