/*
 * Drives the main-quest lifecycle on the server: starting a quest, reporting progress, and
 * completing, cancelling or failing it, plus reading, updating and clearing the quest dialog
 * status. Every method is a single pass-through to the raw client's request helper, so this class
 * keeps no state and enforces no order between these calls.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services {
    public class MainQuest {
        private RawClientRequestHelper client;
        public MainQuest(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 메인퀘스트를 시작하는 이 메서드가 실행되면, 서버는
        /// 사용할 시스템 영웅을 결정하고 퀘스트 진행에 필요한 정보를 클라이언트로 전송한다.
        /// </summary>
        /// <param name="request">해금된 메인퀘스트 중 시작할 퀘스트 정보</param>
        /// <param name="callback">콜백</param>
        public void StartMainQuest(
            StartMainQuestInfo request,
            CallbackDelegate<StartMainQuestResultInfo> callback) {
            client.RequestWithLoading<StartMainQuestInfo, StartMainQuestResultInfo>(
                "/mainquest/start",
                request,
                callback);
        }

        /// <summary>
        /// Complete, cancel and fail all take the same ClearMainQuestInfo body and differ only in
        /// endpoint and callback type; fail gets no typed result back.
        /// </summary>
        public void CompleteMainQuest(
            ClearMainQuestInfo requestInfo,
            CallbackDelegate<ClearMainQuestResultInfo> callback) {
            client.RequestWithLoading<ClearMainQuestInfo, ClearMainQuestResultInfo>(
                "/mainquest/complete",
                requestInfo,
                callback);
        }

        public void CancelMainQuest(
            ClearMainQuestInfo requestInfo,
            CallbackDelegate<ClearMainQuestResultInfo> callback) {
            client.RequestWithLoading<ClearMainQuestInfo, ClearMainQuestResultInfo>(
                "/mainquest/cancel",
                requestInfo,
                callback);
        }

        public void UpdateMainQuestProgress(long requestInfo, CallbackDelegate callback) {
            // Progress is sent as a bare long body with Request rather than RequestWithLoading,
            // unlike every other call in this class.
            client.Request<long>(
                "/mainquest/updatecount",
                requestInfo,
                callback);
        }

        public void FailMainQuest(
            ClearMainQuestInfo requestInfo,
            CallbackDelegate callback) {
            client.RequestWithLoading<ClearMainQuestInfo>(
                "/mainquest/fail",
                requestInfo,
                callback);
        }

        /// <summary>
        /// Reading and clearing send no body, and both return a MainQuestDialogStatusInfo, as does
        /// update, which also sends one.
        /// </summary>
        public void GetDialogStatus(CallbackDelegate<MainQuestDialogStatusInfo> callback) {
            client.RequestWithLoading<MainQuestDialogStatusInfo>(
                "/mainquest/getdialogstatus",
                callback);
        }
        public void UpdateDialogStatus(MainQuestDialogStatusInfo requestInfo, CallbackDelegate<MainQuestDialogStatusInfo> callback) {
            // The same type serves as request and reply, so the callback receives a status object
            // of the same shape that was sent.
            client.RequestWithLoading<MainQuestDialogStatusInfo, MainQuestDialogStatusInfo>(
                "/mainquest/updatedialogstatus",
                requestInfo,
                callback);
        }
        public void ClearDialogStatus(CallbackDelegate<MainQuestDialogStatusInfo> callback) {
            client.RequestWithLoading<MainQuestDialogStatusInfo>(
                "/mainquest/cleardialogstatus",
                callback);
        }

    }
}
