// Stand-in for the game server: the pub's requests (/pubrequest/...), drawn from PubRequestSpec_Data by the pub's level.
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class ServerAccount
    {
        /// <summary>The last instance ID given to a pub request of the account.</summary>
        public long LastPubRequestID;
    }

    public partial class Server
    {
        private void RegisterPubRequestHandlers()
        {
            // A new list: for free once a day, or once for gems until the next free one.
            handlers["/pubrequest/refresh"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                int useGem = request.Read<RefreshPubRequestInfo>().UseGem;
                PubRequestInfo pub = info.PubRequestInfo;
                LevelInfo pubLevel = InnRules.FindLevel(info, LevelType.Pub);
                if (pubLevel == null)
                    throw new Refusal(ServerFailureType.InnCustomize_NoLevel);
                UTCDateTime now = UTCDateTime.Now;
                if (useGem == 0)
                {
                    if (now < pub.NextFreeCommissionTime)
                        throw new Refusal(ServerFailureType.NotYet);
                    pub.NextFreeCommissionTime = CommonCalculator.NextDailyMissionStartTime(now);
                    info.PubRequestRefreshed = false;
                }
                else
                {
                    if (useGem != SharedConstants.PubRequestRefreshGemCost)
                        throw new Refusal(ServerFailureType.InvalidMoneyAmount);
                    if (info.PubRequestRefreshed)
                        throw new Refusal(ServerFailureType.PubRequest_AlreadyRefreshed);
                    InnRules.Pay(info, CostType.Gem, useGem);
                    info.PubRequestRefreshed = true;
                }

                pub.CurrentCommissionList.Clear();
                pub.PurchasedCommissionList.Clear();
                pub.CompletedCommissionList.Clear();
                pub.CanceledCommissionList.Clear();
                var open = InnRules.PubRequestList.Where(s => InnRules.IsPubRequestOpen(info, s));
                foreach (PubRequestSpec spec in InnRules.Draw(open, s => s.RequestFrequency, InnRules.PubRequests.GetRequestMax(pubLevel.Level)))
                    pub.CurrentCommissionList[++account.LastPubRequestID] = spec.Id;
                return new RefreshPubRequestResultInfo
                {
                    CommissionList = new Dictionary<long, int>(pub.CurrentCommissionList),
                    NextFreeCommissionTime = pub.NextFreeCommissionTime,
                };
            };

            // A request of the list, not taken yet (again once cancelled), with the spec it was listed with.
            handlers["/pubrequest/start"] = request =>
            {
                PubRequestInfo pub = request.RequireAccount().Info.PubRequestInfo;
                var start = request.Read<StartPubRequestInfo>();
                int specIndex;
                if (!pub.CurrentCommissionList.TryGetValue(start.InstanceID, out specIndex) || specIndex != start.RequestSpecIndex)
                    throw new Refusal(ServerFailureType.PubRequest_WrongCommissionSpec);
                if (pub.PurchasedCommissionList.ContainsKey(start.InstanceID))
                    throw new Refusal(ServerFailureType.AlreadyStarted);
                if (pub.CompletedCommissionList.Contains(start.InstanceID))
                    throw new Refusal(ServerFailureType.AlreadyCleared);
                PubRequestSpec spec = InnRules.PubRequests.FindRequestByIndex(specIndex);
                pub.CanceledCommissionList.Remove(start.InstanceID);
                pub.PurchasedCommissionList[start.InstanceID] = new PurchasedPubRequestInfo
                {
                    InstanceID = start.InstanceID,
                    RequestSpecIndex = specIndex,
                    RequestType = spec.RequestType,
                    RequestEndTime = UTCDateTime.Now.AddSeconds(spec.RunningTime),
                };
                return new StartPubRequestResultInfo { InstanceID = start.InstanceID };
            };

            // A taken request whose condition holds gives the spec's rewards and the pub level's extras; a collecting one
            // takes its items. The next request of its group, if any, takes its place in the list.
            handlers["/pubrequest/complete"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                PubRequestInfo pub = info.PubRequestInfo;
                long instanceID = request.Read<CompletePubRequestInfo>().InstanceID;
                PurchasedPubRequestInfo taken;
                if (!pub.PurchasedCommissionList.TryGetValue(instanceID, out taken))
                    throw new Refusal(ServerFailureType.HaveNotStartedYet);
                PubRequestSpec spec = InnRules.PubRequests.FindRequestByIndex(taken.RequestSpecIndex);
                List<KeyValuePair<int, int>> items = spec.RequestType != PubRequestType.Collecting || spec.CollectingSpec == null ? new List<KeyValuePair<int, int>>()
                    : spec.CollectingSpec.ItemID.Zip(spec.CollectingSpec.Number, (id, n) => new KeyValuePair<int, int>(id, n)).Where(p => p.Key != 0 && p.Value > 0).ToList();
                if (items.Any(p => InnRules.CountMisc(info, p.Key) < p.Value) || !InnRules.IsLevelConditionMet(info, spec.RequestType == PubRequestType.Acting ? spec.ActingSpec : null))
                    throw new Refusal(ServerFailureType.PubRequestNotCleared);
                foreach (KeyValuePair<int, int> item in items)
                    InnRules.RemoveMisc(info, item.Key, item.Value);

                LevelInfo pubLevel = InnRules.FindLevel(info, LevelType.Pub);
                int level = pubLevel == null ? 0 : pubLevel.Level;
                var result = new CompletePubRequestResultInfo
                {
                    RewardMoneys = new Dictionary<CostType, int>
                    {
                        { CostType.Gold, spec.DefaultRewardGold + InnRules.PubRequests.GetAdditionalRewardGold(level) },
                        { CostType.Gem, spec.DefaultRewardGem + InnRules.PubRequests.GetAdditionalRewardGem(level) },
                        { CostType.Stamina, spec.DefaultRewardStamina + InnRules.PubRequests.GetAdditionalRewardStamina(level) },
                        { CostType.Mileage, spec.DefaultRewardHonorPoint + InnRules.PubRequests.GetAdditionalRewardHonorPoint(level) },
                    },
                    RewardItems = spec.DropItemIDs.Zip(spec.DropItemCounts, (id, n) => new KeyValuePair<int, int>(id, n))
                        .Where(p => p.Key != 0 && p.Value > 0).Select(p => InnRules.AddMisc(info, p.Key, p.Value)).ToList(),
                };
                info.gold += result.RewardMoneys[CostType.Gold];
                info.cash += result.RewardMoneys[CostType.Gem];
                info.stamina += result.RewardMoneys[CostType.Stamina];
                info.mileage += result.RewardMoneys[CostType.Mileage];

                pub.PurchasedCommissionList.Remove(instanceID);
                pub.CompletedCommissionList.Add(instanceID);
                if (spec.AppearType == PubRequestAppearType.UniqueMainScenario || spec.AppearType == PubRequestAppearType.UniqueStageClear)
                    pub.ClearedUniqueRequests.Add(spec.Id);
                PubRequestSpec next = InnRules.PubRequestList.FirstOrDefault(s => s.QuestGroup == spec.QuestGroup && s.QuestGroupLine == spec.QuestGroupLine + 1);
                if (next != null)
                {
                    pub.CurrentCommissionList.Remove(instanceID);
                    pub.CompletedCommissionList.Remove(instanceID);
                    result.NextRequestInstanceID = ++account.LastPubRequestID;
                    result.NextRequestSpecIndex = next.Id;
                    pub.CurrentCommissionList[result.NextRequestInstanceID] = next.Id;
                }
                return result;
            };

            handlers["/pubrequest/cancel"] = request =>
            {
                PubRequestInfo pub = request.RequireAccount().Info.PubRequestInfo;
                long instanceID = request.Read<CompletePubRequestInfo>().InstanceID;
                if (!pub.PurchasedCommissionList.Remove(instanceID))
                    throw new Refusal(ServerFailureType.HaveNotStartedYet);
                pub.CanceledCommissionList.Add(instanceID);
                return new CompletePubRequestResultInfo { RewardMoneys = new Dictionary<CostType, int>(), RewardItems = new List<ItemInfo>() };
            };
        }
    }

    internal static partial class InnRules
    {
        private static PubRequestSpecManager pubRequests;
        private static List<PubRequestSpec> pubRequestList;

        public static PubRequestSpecManager PubRequests
        {
            get { return pubRequests ?? (pubRequests = PubRequestSpecManager.Create()); }
        }

        /// <summary>Every request of the table, joined with its parts as the client's manager joins them.</summary>
        public static List<PubRequestSpec> PubRequestList
        {
            get { return pubRequestList ?? (pubRequestList = Table<PubRequestSpec>(SharedConstants.SpecName_PubRequestSpec).Select(s => PubRequests.FindRequestByIndex(s.Id)).ToList()); }
        }

        // A request the list may show: the first of its group, unique ones not cleared yet, stage ones once their stage is
        // cleared, and none whose disappearing stage is cleared.
        public static bool IsPubRequestOpen(AccountInfo info, PubRequestSpec spec)
        {
            List<string> cleared = info.ClearedScenarioDungeonStageNames ?? new List<string>();
            bool unique = spec.AppearType == PubRequestAppearType.UniqueMainScenario || spec.AppearType == PubRequestAppearType.UniqueStageClear;
            bool byStage = spec.AppearType == PubRequestAppearType.StageClear || spec.AppearType == PubRequestAppearType.UniqueStageClear;
            return spec.QuestGroupLine <= 1
                && !(unique && info.PubRequestInfo.ClearedUniqueRequests.Contains(spec.Id))
                && (!byStage || cleared.Contains(spec.RequestLevel))
                && !cleared.Contains(spec.DisappearLevel ?? "");
        }

        // The one condition of an acting request the server sees: a floor of the inn reaching a class. The progress of the
        // other kinds is counted by the client alone (no path reports it).
        public static bool IsLevelConditionMet(AccountInfo info, PubActingRequestSpec acting)
        {
            if (acting == null || acting.MissionType != PubRareRequestMissionType.MY_TEAM_LEVEL_RISING)
                return true;
            LevelType type;
            LevelInfo level = System.Enum.TryParse(acting.MissionTarget, out type) ? FindLevel(info, type) : null;
            return level != null && level.Level >= acting.ClearConditionNum;
        }
    }
}
