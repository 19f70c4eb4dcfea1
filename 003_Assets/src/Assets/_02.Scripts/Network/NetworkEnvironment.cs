using Inn.Client.Network;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Network;
using Inn.Network.API.Definitions.Spec;
using System;
using System.Collections.Generic;
using UnityEngine;
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions.PacketInfo;

namespace Assets._02.Scripts.Network
{
    class NetworkEnvironment
    {
        RawClient rawClient;
        int currentRetryCount;

        public NetworkEnvironment(string serverUrl, IWebClient webClient, Inn.Network.API.Definitions.VersionInfo version)
        {
            rawClient = new RawClient(serverUrl, version, webClient, DefaultFailOver);
            rawClient.SetHeader("Content-Type", "application/json; charset=UTF-8");
            rawClient.Success += OnSuccessResponse;

            rawClient.RawClientProcessFailed += OnRawClientProcessFailed;

            rawClient.RequestHelper.NeedLoadingIndicator += NetworkAPIHelper.PushLoadingIndicator;
            rawClient.RequestHelper.ReleaseLoadingIndicator += NetworkAPIHelper.PopLoadingIndicator;

            NetworkAPI = new NetworkAPI(rawClient);
        }

        public NetworkAPI NetworkAPI
        {
            get;
            private set;
        }

        private void OnRawClientProcessFailed(Exception e)
        {
            NetworkAPIHelper.ExitSystemByInconsistency(e.Message, e.ToString());
        }

        public FailoverActions DefaultFailOver(ServerFailureType failureType)
        {
            if (failureType == ServerFailureType.ServerTimeout
                || (int)failureType == 165
                || (int)failureType == 302)
            {
                return FailoverActions.NoOperation;
            }
            else if (failureType == ServerFailureType.NotExistQuest)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Handle_QuestNotYet);
                return FailoverActions.NoOperation;
            }
            else if (failureType == ServerFailureType.AlreadyCleared)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Handle_QuestAlreadyCleared);
                return FailoverActions.NoOperation;
            }
            else if (failureType == ServerFailureType.CannotFreePurchase)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_Handle_CashShop_CannotFreePurchase);
                return FailoverActions.NoOperation;
            }
            else if ((int)failureType == 171 || (int)failureType == 207)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_PacketIDUnmatched, ()=> { GameInstance.TerminateApplication(); });
                return FailoverActions.NoOperation;
            }
            else if ((int)failureType == 280 || (int)failureType == 173 || (int)failureType == 172)
            {
                UiWinSimpleNotification.CreateA1(string.Format(ConstString.UI_ServerTimeOutMsg, (int)failureType), () => { GameInstance.TerminateApplication(); });
                return FailoverActions.NoOperation;
            }
            else if ((int)failureType == 293 || (int)failureType == 292 || (int)failureType == 294 || (int)failureType == 295)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_InvalidBoostRequest);
                return FailoverActions.NoOperation;
            }
            else if ((int)failureType == 82 || (int)failureType == 48)
            {
                GameInstance.Instance.Network.Inventory.RefreshInventory(InventoryType.Hero, result =>
                {
                    GameInstance.Instance.PlayerData.HeroManager.RefreshHeroInventory(result.InvenSize, result.HeroInventory);
                    UiWinSimpleNotification.CreateA1(ConstString.UI_BusyHeroInPartyMsg);
                    return;
                });
                return FailoverActions.NoOperation;
            }
            else if ((int)failureType == 304)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_CollectEventAlreadyGetReward);
                return FailoverActions.NoOperation;
            }
            else if ((int)failureType == 305)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_EventTerminated);
                return FailoverActions.NoOperation;
            }
            else if (failureType == ServerFailureType.InventoryExpanded_Equip)
            {
                GameInstance.Instance.Network.Inventory.RefreshInventory(InventoryType.Equip, result =>
                {
                    GameInstance.Instance.PlayerData.InventoryData.RefreshEquipInventory(result.InvenSize, result.ItemInventory);
                    CommonProcedure.CreateNotEnoughInventoryPopUp(InventoryType.Equip);
                });
                return FailoverActions.NoOperation;
            }
            else if (failureType == ServerFailureType.InventoryExpanded_Misc)
            {
                GameInstance.Instance.Network.Inventory.RefreshInventory(InventoryType.Misc, result =>
                {
                    GameInstance.Instance.PlayerData.InventoryData.RefreshMiscInventory(result.InvenSize, result.ItemInventory);
                    CommonProcedure.CreateNotEnoughInventoryPopUp(InventoryType.Misc);
                });
                return FailoverActions.NoOperation;
            }
            else if (currentRetryCount < 3 && failureType != ServerFailureType.WrongPacketTimestamp && (int)failureType != 279)
            {
                currentRetryCount = currentRetryCount + 1;
                return FailoverActions.Retry;
            }

            GameInstance.Instance.RealTimeEventManager.DeregisterEvent(MainTopPanel.Instance.StaminaCounter.StaminaEventIndex, true);
            GameInstance.Instance.PlayerData.AccountData.APIKey = null;
            rawClient.ApiKey = null;

            if (failureType == ServerFailureType.WrongPacketTimestamp)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_ErrorMsgBinaryVersionVerification, () =>
                {
#if UNITY_ANDROID
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tavern");
#elif UNITY_IOS
                    Application.OpenURL("");
#endif
                });
            }
            else if ((int)failureType == 279)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_ServerIsMaintenanceMsgFormat, () => { GameInstance.TerminateApplication(); });
            }
            else
            {
                NetworkAPIHelper.ExitSystemByInconsistency(ConstString.UI_ErrorMsgTitle, ConstString.UI_ErrorMsgDefault);
            }

            return FailoverActions.NoOperation;
        }

        private void OnSuccessResponse(int sendPacketID, int status, string content, Dictionary<string, string> header)
        {
            currentRetryCount = 0;
            
            var serverTime = header["server_time"];
            TimeManager.SetServerTimeDifference(serverTime);

            int acceptedPacketID = int.Parse(header["packetindex"].Trim());
            if(acceptedPacketID != sendPacketID)
            {
                UiWinSimpleNotification.CreateA1("Network Error:" + ConstString.ServerResponseUnmatchedPacketID);
            }
        }
    }
}
