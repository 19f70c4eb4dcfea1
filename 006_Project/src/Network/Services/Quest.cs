/*
 * Quest calls over the raw client's request helper: clearing a quest for its reward, resetting the
 * weekly mission, and reading per-mission counters for the achievement, weekly and daily lists.
 */
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;

namespace Inn.Client.Network.Services {
    public class Quest {
        private RawClientRequestHelper client;

        public Quest(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        public void ResetWeeklyMission(CallbackDelegate<NewWeeklyMissionStateInfo> callback) {
            // Sent with Request rather than RequestWithLoading, and no body is sent.
            client.Request<NewWeeklyMissionStateInfo>(
                "/quest/resetweeklymission",
                callback);
        }

        public void Clear(int questId, CallbackDelegate<QuestRewardInfo> callback) {
            // Only the quest ID is packed into the request, and the reward info comes back through
            // the callback.
            client.RequestWithLoading<QuestClearRequestInfo, QuestRewardInfo>(
                "/quest/clear",
                new QuestClearRequestInfo() { QuestId = questId },
                callback);
        }

        public void UpdateAchievementStatus(CallbackDelegate <Dictionary<QuestSpec.MissionTypes, int>> callback)
        {
            // The three status reads share one shape: no body, and a reply dictionary keyed by
            // mission type with int values.
            client.RequestWithLoading<Dictionary<QuestSpec.MissionTypes, int>>(
                "/quest/getachievementstatus",
                callback);
        }

        public void UpdateWeeklyStatus(CallbackDelegate<Dictionary<QuestSpec.MissionTypes, int>> callback)
        {
            client.RequestWithLoading<Dictionary<QuestSpec.MissionTypes, int>>(
                "/quest/getweeklystatus",
                callback);
        }

        public void UpdateDailyStatus(CallbackDelegate<Dictionary<QuestSpec.MissionTypes, int>> callback)
        {
            client.RequestWithLoading<Dictionary<QuestSpec.MissionTypes, int>>(
                "/quest/getdailystatus",
                callback);
        }
    }
}
