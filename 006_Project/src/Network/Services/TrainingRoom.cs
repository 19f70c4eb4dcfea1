/*
 * Sends hero training room actions to the server: reinforcing with materials, evolution, skill
 * enhancement using a second hero, and starting, cancelling or completing training at a scarecrow
 * slot. Each method packs its arguments into a dedicated request object, always sends it with
 * RequestWithLoading, and passes the reply to the callback. Reinforce, evolution, skill
 * enhancement and starting return typed info, while cancel and complete use the non-generic
 * callback.
 */
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services {
    public class TrainingRoom {
        private RawClientRequestHelper client;

        public TrainingRoom(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 영웅 강화를 서버에 요청하는 메소드
        /// </summary>
        /// <param name="heroID">강화할 영웅</param>
        /// <param name="materials">재료</param>
        /// <param name="callback">강화</param>
        public void Reinforce(long heroID, Dictionary<int, int> materials, CallbackDelegate<TrainingRoomReinforcePermitInfo> callback) {
            // The hero ID and the materials dictionary become the request's HeroId and Materials
            // fields.
            client.RequestWithLoading<TrainingRoomReinforceRequestInfo, TrainingRoomReinforcePermitInfo>(
                "/trainingroom/reinforce",
                new TrainingRoomReinforceRequestInfo() {
                    HeroId = heroID,
                    Materials = materials
                },
                callback);
        }

        public void Evolution(long heroID, CallbackDelegate<TrainingRoomEvolutionPermitInfo> callback) {
            // Only the hero ID is sent, and the result comes back as a
            // TrainingRoomEvolutionPermitInfo.
            client.RequestWithLoading<TrainingRoomEvolutionRequestInfo, TrainingRoomEvolutionPermitInfo>(
                "/trainingroom/evolution",
                new TrainingRoomEvolutionRequestInfo() {
                    HeroId = heroID
                },
                callback);
        }

        public void SkillEnhance(long heroID, long consumedHeroId, CallbackDelegate<TrainingRoomSkillEnhancePermitInfo> callback) {
            // Both hero IDs go in one request, the second as ConsumedHeroId.
            client.RequestWithLoading<TrainingRoomSkillEnhanceRequestInfo, TrainingRoomSkillEnhancePermitInfo>(
                "/trainingroom/skillenhance",
                new TrainingRoomSkillEnhanceRequestInfo() {
                    HeroId = heroID,
                    ConsumedHeroId = consumedHeroId
                },
                callback);
        }

        public void StartTraining(long heroID, int scareCrowIndex, CallbackDelegate<HeroTrainingInfo> callback) {
            // The scarecrow index parameter is stored in the request's SacreCrowIndex field.
            client.RequestWithLoading<TrainingRoomStartTrainingRequestInfo, HeroTrainingInfo>(
                "/trainingroom/starttraining",
                new TrainingRoomStartTrainingRequestInfo() {
                    HeroId = heroID,
                    SacreCrowIndex = scareCrowIndex
                },
                callback);
        }

        public void CancelTraining(long heroID, CallbackDelegate callback) {
            // Cancel sends only the hero ID and gets no typed reply.
            client.RequestWithLoading<TrainingRoomCancelTrainingRequestInfo>(
                "/trainingroom/canceltraining",
                new TrainingRoomCancelTrainingRequestInfo() {
                    HeroId = heroID
                },
                callback);
        }

        public void CompleteTraining(long heroID, int gemCost, CallbackDelegate callback) {
            // The gem cost is whatever the caller passes, and it is sent with the hero ID in the
            // completion request.
            client.RequestWithLoading<TrainingRoomCompleteTrainingRequestInfo>(
                "/trainingroom/completetraining",
                new TrainingRoomCompleteTrainingRequestInfo() {
                    HeroId = heroID,
                    GemCost = gemCost
                },
                callback);
        }
    }
}
