/*
 * Static helpers for network code: showing and hiding the loading indicator on the window stack,
 * and halting the game when client and server disagree.
 */
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Log;
using UnityEngine;

namespace Assets._02.Scripts.Network
{
    class NetworkAPIHelper
    {
        public static void PushLoadingIndicator()
        {
            MainUiConnector.Instance.WindowStack.PushLoadingIndicator();
        }

        public static void PopLoadingIndicator()
        {
            MainUiConnector.Instance.WindowStack.PopLoadingIndicator();
        }

        public static void ExitSystemByInconsistency(string shortReason, string detailedReason)
        {
            // Setting timeScale to zero freezes time-scaled updates behind the default error
            // window, and the detailed reason goes to the log.
            Time.timeScale = 0.0f;
            UiWinErrorNotification.Create(ConstString.UI_ErrorMsgTitle, ConstString.UI_ErrorMsgDefault);
            LoggerLT.Error(detailedReason);
        }

        public static void ExitSystemByInconsistency(ServerFailureType failureType)
        {
            // The failure type's enum name serves as the reason.
            ExitSystemByInconsistency(failureType.ToString(), failureType.ToString());
        }
    }
}
