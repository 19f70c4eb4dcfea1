// Stand-in for the game server: the alchemy room (/alchemy/...) and the restaurant (/restaurant/...), where heroes
// make a recipe's product for its gold and materials.
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterAlchemyAndRestaurantHandlers()
        {
            handlers["/alchemy/start"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var start = request.Read<StartAlchemyProductionRequestInfo>();
                AlchemySpec spec = HeroItemSpecs.Alchemies.Value.FirstOrDefault(x => x.UniqueID == start.SpecIndex);
                if (spec == null)
                    throw new Refusal(ServerFailureType.Alchemy_WrongProductionSpec);
                if (FindRoom(account, LevelType.Alchemy).Level < spec.AlchemyMakeLevel)
                    throw new Refusal(ServerFailureType.InvalidLevel);
                List<HeroInfo> workers = Workers(account, start.WorkersID, HeroMasteryType.Alchemy, spec.AlchemyPoint, ServerFailureType.NotEnoughValue);
                int duration = StartWork(account, spec.RequireGold, spec.RunningTime, spec.AlchemyPoint, workers, HeroMasteryType.Alchemy,
                    Pairs(spec.Material1, spec.Quantity1, spec.Material2, spec.Quantity2, spec.Material3, spec.Quantity3, spec.Material4, spec.Quantity4, spec.Material5, spec.Quantity5));
                var work = new AlchemyProductionInfo
                {
                    InstanceID = account.NewInstanceID(),
                    SpecIndex = spec.UniqueID,
                    WorkersID = workers.Select(x => x.InstanceID).ToList(),
                    StartTime = UTCDateTime.Now,
                    FinishTime = UTCDateTime.Now.AddSeconds(duration),
                };
                account.Info.AlchemyProductionInfo[work.InstanceID] = work;
                return work;
            };

            // Done when its time has come, or sooner for the gems it costs then; the product is a random count of the reward item.
            handlers["/alchemy/complete"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AlchemyProductionInfo work = FindAlchemy(account, request.Read<CompleteAlchemyProductionRequestInfo>().WorkInstanceID);
                AlchemySpec spec = HeroItemSpecs.Alchemies.Value.First(x => x.UniqueID == work.SpecIndex);
                int gems = GemCostToFinishNow(WorkType.Alchemy, work.FinishTime, spec.RunningTime);
                PayGem(account, gems);
                account.Info.AlchemyProductionInfo.Remove(work.InstanceID);
                return new AlchemyProductInfo
                {
                    WorkersID = work.WorkersID,
                    ResultProduct = Product(account, work.WorkersID, HeroMasteryType.Alchemy, spec.RewardAlchemyPoint, spec.RewardItemIndex, spec.RewardItemMinCount, spec.RewardItemMaxCount),
                    UseGem = gems,
                };
            };

            handlers["/alchemy/cancel"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AlchemyProductionInfo work = FindAlchemy(account, request.Read<CompleteAlchemyProductionRequestInfo>().WorkInstanceID);
                account.Info.AlchemyProductionInfo.Remove(work.InstanceID);
                return new AlchemyProductInfo { WorkersID = work.WorkersID };
            };

            handlers["/alchemy/boost"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AlchemyProductionInfo work = FindAlchemy(account, request.Read<BoostAlchemyProductionRequestInfo>().WorkInstanceID);
                work.FinishTime = Boost(account, BoostWorkType.Alchemy, work.FinishTime, ServerFailureType.InvalidBoostRequest_Alchemy);
                return new AlchemyProductInfo { WorkersID = work.WorkersID };
            };

            // One work a recipe at a time.
            handlers["/restaurant/start"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var start = request.Read<StartRestaurantProductionRequestInfo>();
                RestaurantSpec spec = HeroItemSpecs.Restaurants.Value.FirstOrDefault(x => x.UniqueIndex == start.RestaurantSpecIndex);
                if (spec == null)
                    throw new Refusal(ServerFailureType.Restaurant_WrongProductionSpec);
                if (FindRoom(account, LevelType.Restaurant).Level < spec.MakeLevel)
                    throw new Refusal(ServerFailureType.InvalidLevel);
                if (account.Info.RestaurantProductionInfo.Values.Any(x => x.WorkSpecIndex == spec.UniqueIndex))
                    throw new Refusal(ServerFailureType.AlreadyStarted);
                List<HeroInfo> workers = Workers(account, start.WorkersID, HeroMasteryType.Cook, spec.CookPoint, ServerFailureType.NotEnoughValue);
                int duration = StartWork(account, spec.RequireGold, spec.RunningTime, spec.CookPoint, workers, HeroMasteryType.Cook,
                    Pairs(spec.Material1, spec.Quantity1, spec.Material2, spec.Quantity2, spec.Material3, spec.Quantity3, spec.Material4, spec.Quantity4, spec.Material5, spec.Quantity5));
                var work = new RestaurantProductionInfo
                {
                    InstanceID = account.NewInstanceID(),
                    WorkSpecIndex = spec.UniqueIndex,
                    WorkersID = workers.Select(x => x.InstanceID).ToList(),
                    StartTime = UTCDateTime.Now,
                    FinishTime = UTCDateTime.Now.AddSeconds(duration),
                };
                account.Info.RestaurantProductionInfo[work.InstanceID] = work;
                return work;
            };

            handlers["/restaurant/complete"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                RestaurantProductionInfo work = FindCooking(account, request.Read<CompleteRestaurantProductionRequestInfo>().WorkInstanceID);
                RestaurantSpec spec = HeroItemSpecs.Restaurants.Value.First(x => x.UniqueIndex == work.WorkSpecIndex);
                int gems = GemCostToFinishNow(WorkType.Cook, work.FinishTime, spec.RunningTime);
                PayGem(account, gems);
                account.Info.RestaurantProductionInfo.Remove(work.InstanceID);
                return new RestaurantProductInfo
                {
                    WorkersID = work.WorkersID,
                    ResultProduct = Product(account, work.WorkersID, HeroMasteryType.Cook, spec.RewardCookPoint, spec.RewardItemIndex, spec.RewardItemMinCount, spec.RewardItemMaxCount),
                    UseGem = gems,
                };
            };

            handlers["/restaurant/cancel"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                RestaurantProductionInfo work = FindCooking(account, request.Read<CompleteRestaurantProductionRequestInfo>().WorkInstanceID);
                account.Info.RestaurantProductionInfo.Remove(work.InstanceID);
                return new RestaurantProductInfo { WorkersID = work.WorkersID };
            };

            handlers["/restaurant/boost"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                RestaurantProductionInfo work = FindCooking(account, request.Read<BoostRestaurantProductionRequestInfo>().WorkInstanceID);
                work.FinishTime = Boost(account, BoostWorkType.Cook, work.FinishTime, ServerFailureType.InvalidBoostRequest_Cook);
                return new RestaurantProductInfo { WorkersID = work.WorkersID };
            };
        }

        /// <summary>Pays a work's gold and materials (all or none) and gives its time with these workers.</summary>
        private static int StartWork(ServerAccount account, int gold, int runningTime, int requiredMastery, List<HeroInfo> workers, HeroMasteryType type, IEnumerable<KeyValuePair<int, int>> materials)
        {
            if (account.Info.gold < gold)
                throw new Refusal(ServerFailureType.NotEnoughGold);
            TakeMaterials(account, materials);
            PayGold(account, gold);
            return Duration(workers, type, runningTime, requiredMastery);
        }

        /// <summary>A finished work's product, given to the account; its workers gain the recipe's mastery points.</summary>
        private ItemInfo Product(ServerAccount account, List<long> workerIDs, HeroMasteryType type, int rewardPoint, int itemIndex, int minCount, int maxCount)
        {
            foreach (long heroID in workerIDs)
                if (account.Info.HeroInventory.ContainsKey(heroID.ToString()))
                    AddMastery(FindHero(account, heroID), type, rewardPoint);
            int count = random.Next(minCount, System.Math.Max(minCount, maxCount) + 1);
            return GiveMisc(account, itemIndex, count);
        }

        private static AlchemyProductionInfo FindAlchemy(ServerAccount account, long workID)
        {
            AlchemyProductionInfo work;
            if (!account.Info.AlchemyProductionInfo.TryGetValue(workID, out work))
                throw new Refusal(ServerFailureType.NoProductionInfo);
            return work;
        }

        private static RestaurantProductionInfo FindCooking(ServerAccount account, long workID)
        {
            RestaurantProductionInfo work;
            if (!account.Info.RestaurantProductionInfo.TryGetValue(workID, out work))
                throw new Refusal(ServerFailureType.NoProductionInfo);
            return work;
        }
    }
}
