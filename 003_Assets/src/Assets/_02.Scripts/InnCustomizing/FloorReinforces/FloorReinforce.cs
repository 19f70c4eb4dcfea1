/*
 * Runs the client side of raising a floor's level through timed reinforcement. It looks up the
 * current and next InnManagementSpec for a floor, sends begin, instant-finish, cancel and boost
 * requests, and changes local data only inside each request's success callback. Two AccountData
 * maps, both keyed by level ID, hold the shared state: FloorReinforceStatus holds the server's
 * status for each floor and FloorReinforceLaborParties holds the party of working heroes. Begin
 * adds to both maps, and instant finish and cancel remove from both, while MakeHeroesWork rebuilds
 * the party map from the status map. Static checks compare a spec's gold and material costs with
 * what the player holds.
 */
namespace Assets._02.Scripts.InnCustomizing.FloorReinforces
{
    using global::System.Linq;
    using gartaVel.Engine.Time;
    using Inn.Client.Network.RawClients;
    using Inn.Network.API.Definitions;
    using Inn.Network.API.Definitions.ItemGen;
    using Inn.Network.API.Definitions.PacketInfo;
    using Inn.Network.API.Definitions.Spec;
    using Inn.Network.API.Definitions.Types;
    using Object = UnityEngine.Object;
    using global::System;
    using global::System.Collections.Generic;
    using UnityEngine;

    public class FloorReinforce
    {
        /// <summary>
        /// Looks up the floor of this type and asks for the spec one level above it. Returns null
        /// when the floor has no LevelData, and passes through a null from TryGet;
        /// IncreaseFloorLevel reads that null as the top level having been reached.
        /// </summary>
        public static InnManagementSpec GetNextReinforceSpec(LevelType levelType)
        {
            LevelData currentData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType);
            if (null != currentData)
            {
                return GameInstance.Instance.InnManagementSpecManager.TryGet(currentData.Level + 1, levelType);
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetNextReinforceSpec, but at the floor's current level.
        /// </summary>
        public static InnManagementSpec GetCurrentReinforceSpec(LevelType levelType)
        {
            LevelData currentData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType);
            if (null != currentData)
            {
                return GameInstance.Instance.InnManagementSpecManager.TryGet(currentData.Level, levelType);
            }
            return null;
        }

        /// <summary>
        /// Does nothing when there is no next spec. Otherwise it sends the selected heroes'
        /// instance IDs, and every local effect (payment, materials, hero assignment, labor party)
        /// waits for the server's reply.
        /// </summary>
        public static void BeginFloorReinforce(LevelType levelType, List<HeroData> selectedHeroList, Action successCallback)
        {
            InnManagementSpec targetSpec = GetNextReinforceSpec(levelType);

            if (null != targetSpec)
            {
                List<long> heroIDList = new List<long>();
                for (int i = 0; i < selectedHeroList.Count; ++i)
                {
                    heroIDList.Add(selectedHeroList[i].InstanceID);
                }

                // TargetLevel is taken from the next spec's Class field, not computed as Level + 1
                // here.
                GameInstance.Instance.Network.InnCustomize.BeginFloorReinforce(new ReinforceInnLevelRequestInfo()
                {
                    LevelType = levelType,
                    TargetLevel = targetSpec.Class,
                    Heroes = heroIDList
                }, (FloorReinforceStatusInfo ret) =>
                {
                    // Status is stored under ret.LevelID; cancel, instant finish, boost and
                    // MakeHeroesWork all read it back by that ID.
                    GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.Add(ret.LevelID, ret);
                    // Gold is deducted by the amount the server reports in UsedGold, not by the
                    // spec's ReinforceGoldCost.
                    AccountProcedure.Pay(CostType.Gold, ret.UsedGold);

                    // Materials come from targetSpec, the next-level spec captured before the
                    // request was sent.
                    ConsumeResources(targetSpec);

                    HeroDataManager heroDataManager = GameInstance.Instance.PlayerData.HeroManager;
                    List<HeroData> workingHeroes = new List<HeroData>();
                    // Heroes are taken from the server's HeroIdList rather than selectedHeroList.
                    // Each one is tied to the floor through OwnerPartyID, flagged
                    // FloorReinforcing, and has any scene actor removed.
                    for (int iHeroIndex = 0; iHeroIndex < ret.HeroIdList.Count; ++iHeroIndex)
                    {
                        HeroData heroData = heroDataManager.FindById(ret.HeroIdList[iHeroIndex]);
                        heroData.OwnerPartyID = ret.LevelID;
                        heroData.ActionType.AddActionType(HeroActionType.FloorReinforcing);
                        if (null != heroData.Actor)
                        {
                            HeroProcedure.RemoveHeroActorOnly(heroData);
                        }
                        workingHeroes.Add(heroData);
                    }

                    // A labor party is made only when at least one hero came back, so cancel and
                    // instant finish look it up with TryGetValue instead of the indexer.
                    if (workingHeroes.Count > 0)
                    {
                        HeroLaborEventParty reinforceHeroLaborEvent = HeroLaborEventParty.Create(workingHeroes, HeroLaborEventType.FloorReinforce, GameInstance.Instance.PlayerData.LevelManager.FindById(ret.LevelID));
                        GameInstance.Instance.ActorController.StartCoroutine(reinforceHeroLaborEvent.StartWorking());
                        GameInstance.Instance.PlayerData.AccountData.FloorReinforceLaborParties.Add(ret.LevelID, reinforceHeroLaborEvent);
                    }

                    MenuItemNewIconControlProcedure.UpdateInnOwnerRoom();

                    if (null != successCallback)
                    {
                        successCallback();
                    }
                });
            }
        }

        /// <summary>
        /// Removes either the current main quest's quest items or the spec's four material slots,
        /// never both; IsUseQuestItem picks the branch. Entries equal to
        /// ItemGenBaseSpec.InvalidIndex mark unused slots and are skipped.
        /// </summary>
        static void ConsumeResources(InnManagementSpec spec)
        {
            var mainQuestDM = GameInstance.Instance.PlayerData.MainQuestDataManager;
            var mainQuestSpec = mainQuestDM.CurrentQuestSpec;

            if (MainQuestQuestItemChecker.IsUseQuestItem(spec))
            {
                var questItemSpec = mainQuestSpec.QuestItemRequestSpec;
                // QuestItemCounts is read at the same index as QuestItemIDs, so the two lists pair
                // up item by item.
                for (int i = 0; i < questItemSpec.QuestItemIDs.Count; i++)
                {
                    if (questItemSpec.QuestItemIDs[i] != ItemGenBaseSpec.InvalidIndex)
                        GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(questItemSpec.QuestItemIDs[i], questItemSpec.QuestItemCounts[i]);
                }
            }
            else
            {
                if (spec.MaterialItemIndex1 != ItemGenBaseSpec.InvalidIndex)
                    GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(spec.MaterialItemIndex1, spec.MaterialItemAmount1);

                if (spec.MaterialItemIndex2 != ItemGenBaseSpec.InvalidIndex)
                    GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(spec.MaterialItemIndex2, spec.MaterialItemAmount2);

                if (spec.MaterialItemIndex3 != ItemGenBaseSpec.InvalidIndex)
                    GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(spec.MaterialItemIndex3, spec.MaterialItemAmount3);

                if (spec.MaterialItemIndex4 != ItemGenBaseSpec.InvalidIndex)
                    GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(spec.MaterialItemIndex4, spec.MaterialItemAmount4);
            }
        }

        /// <summary>
        /// The floor is found by type, but every later step is keyed by its InstanceID. The menu
        /// work entry is removed before the request goes out. On success the heroes are released
        /// with build points, the status is dropped, the gems are paid and the level goes up.
        /// </summary>
        public static void ImmediateEndFloorReinforce(LevelType levelType, int useGem, Action successCallback)
        {
            var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType);
            MenuItemNewIconControlProcedure.RemoveWork(levelData.InstanceID);

            GameInstance.Instance.Network.InnCustomize.ImmediateEndFloorReinforce(levelData.InstanceID, useGem, () =>
            {
                // The spec is read while Level is still the old value, so Level + 1 is the level
                // being reached. IncreaseFloorLevel runs later; moving this lookup after it would
                // pick the spec one level too high.
                InnManagementSpec targetSpec = GameInstance.Instance.InnManagementSpecManager.TryGet(levelData.Level + 1, levelType);
                // The indexer needs a status entry for this floor, which BeginFloorReinforce or
                // the loaded account data provides.
                FloorReinforceStatusInfo reinforceStatus = GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus[levelData.InstanceID];

                HeroLaborEventParty reinforceHeroLaborEvent = null;
                if (GameInstance.Instance.PlayerData.AccountData.FloorReinforceLaborParties.TryGetValue(levelData.InstanceID, out reinforceHeroLaborEvent))
                {
                    reinforceHeroLaborEvent.FreeFromLabor();
                    GameInstance.Instance.PlayerData.AccountData.FloorReinforceLaborParties.Remove(levelData.InstanceID);
                }

                HeroDataManager heroDataManager = GameInstance.Instance.PlayerData.HeroManager;
                for (int iHeroIndex = 0; iHeroIndex < reinforceStatus.HeroIdList.Count; ++iHeroIndex)
                {
                    HeroData heroData = heroDataManager.FindById(reinforceStatus.HeroIdList[iHeroIndex]);
                    heroData.OwnerPartyID = 0;
                    heroData.ActionType.ClearActionType(HeroActionType.FloorReinforcing);
                    // Each freed hero gains the reached level's RewardBuildPoint through
                    // CommonCalculator.MasteryPoint, using the Build mastery type and the hero's
                    // unique name.
                    heroData.BuildPoint = CommonCalculator.MasteryPoint(heroData.BuildPoint, targetSpec.RewardBuildPoint, heroData.HeroSpec.UniqueName, HeroMasteryType.Build);
                }

                GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.Remove(levelData.InstanceID);

                // The gem charge is the useGem amount the caller passed in; it is not recomputed
                // here.
                AccountProcedure.Pay(CostType.Gem, useGem);

                IncreaseFloorLevel(levelData, levelType);
                
                if (null != successCallback)
                {
                    successCallback();
                }
            }, (ServerFailureType failureType) =>
            {
                // NotEnoughPayBalance is answered with a default FailoverActions; any other
                // failure type is thrown as an Exception carrying the failure's name.
                if (failureType == ServerFailureType.NotEnoughPayBalance)
                {
                    return default(FailoverActions);
                }
                else
                {
                    throw new Exception(failureType.ToString());
                }
            });
        }

        /// <summary>
        /// Does the same hero and status cleanup as ImmediateEndFloorReinforce, but grants no build
        /// points, takes no gems and leaves the level unchanged. Nothing here returns the gold or
        /// materials spent when the reinforcement began.
        /// </summary>
        public static void CancelFloorReinforce(LevelType levelType, Action successCallback)
        {
            var levelDate = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType);
            MenuItemNewIconControlProcedure.RemoveWork(levelDate.InstanceID);

            GameInstance.Instance.Network.InnCustomize.CancelFloorReinforce(levelDate.InstanceID, () =>
            {
                FloorReinforceStatusInfo reinforceStatus = GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus[levelDate.InstanceID];

                HeroLaborEventParty reinforceHeroLaborEvent = null;
                if (GameInstance.Instance.PlayerData.AccountData.FloorReinforceLaborParties.TryGetValue(levelDate.InstanceID, out reinforceHeroLaborEvent))
                {
                    reinforceHeroLaborEvent.FreeFromLabor();
                    GameInstance.Instance.PlayerData.AccountData.FloorReinforceLaborParties.Remove(levelDate.InstanceID);
                }

                HeroDataManager heroDataManager = GameInstance.Instance.PlayerData.HeroManager;
                for (int iHeroIndex = 0; iHeroIndex < reinforceStatus.HeroIdList.Count; ++iHeroIndex)
                {
                    HeroData heroData = heroDataManager.FindById(reinforceStatus.HeroIdList[iHeroIndex]);
                    heroData.OwnerPartyID = 0;
                    heroData.ActionType.ClearActionType(HeroActionType.FloorReinforcing);
                }

                GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus.Remove(levelDate.InstanceID);

                if (null != successCallback)
                {
                    successCallback();
                }
            }, (ServerFailureType failureType) =>
            {
                // Failure handling matches ImmediateEndFloorReinforce: NotEnoughPayBalance gets a
                // default FailoverActions, and anything else throws.
                if (failureType == ServerFailureType.NotEnoughPayBalance)
                {
                    return default(FailoverActions);
                }
                else
                {
                    throw new Exception(failureType.ToString());
                }
            });
        }


        /// <summary>
        /// ImmediateEndFloorReinforce passes the object returned by LevelManager.FindLevel, so the
        /// GetNextReinforceSpec call below finds the level after the increment. The sign
        /// decoration, the max-level mission, the customizing hook and the main quest progress are
        /// all updated after the increment.
        /// </summary>
        public static void IncreaseFloorLevel(LevelData levelData, LevelType levelType)
        {
            levelData.Level++;

            // The sign decoration changes only when the new level is odd: going from 4 to 5
            // triggers it, going from 5 to 6 does not.
            if (levelData.Level % 2 == 1)
            {
                LevelActorManager.AddOrChangeLevelSignDeco(levelData);
            }

            InnManagementSpec targetSpec = GetNextReinforceSpec(levelType);
            if (null == targetSpec) // 최고레벨 강화 완료한 경우
            {
                GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.FloorReinforceMax, 1);
            }

            InnCustomManager.AfterAddOrEnhanceLevel(levelData);

            MainQuestProcedure.UpdateQuestProgress(levelType);
        }

        /// <summary>
        /// The remaining time is EndTime minus now, cut to whole seconds (90.7 s left becomes 90).
        /// It is passed with the spec's total seconds to CommonCalculator, which returns the gem
        /// cost.
        /// </summary>
        public static int GetImmediateEndRequireGem(FloorReinforceStatusInfo reinforceStatus)
        {
            UTCDateTime now = TimeManager.Now();
            TimeSpan totalTime = reinforceStatus.EndTime - reinforceStatus.BeginTime;
            TimeSpan remainTime = reinforceStatus.EndTime - now;

              return CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.FloorReinforce, (int)remainTime.TotalSeconds, reinforceStatus.TotalSecondsInSpec);
        }

        /// <summary>
        /// A gold count equal to the cost passes.
        /// </summary>
        public static bool IsGoldSatisfy(InnManagementSpec spec)
        {
            return spec.ReinforceGoldCost <= GameInstance.Instance.PlayerData.AccountData.GoldCount;
        }

        /// <summary>
        /// Returns false at the first used slot the inventory cannot cover. A spec whose four slots
        /// all equal InvalidIndex returns true.
        /// </summary>
        public static bool IsAllMaterialSatisfy(InnManagementSpec spec)
        {
            if (spec.MaterialItemIndex1 != ItemGenBaseSpec.InvalidIndex && !IsMaterialSatisfy(spec.MaterialItemIndex1, spec.MaterialItemAmount1))
            {
                return false;
            }

            if (spec.MaterialItemIndex2 != ItemGenBaseSpec.InvalidIndex && !IsMaterialSatisfy(spec.MaterialItemIndex2, spec.MaterialItemAmount2))
            {
                return false;
            }

            if (spec.MaterialItemIndex3 != ItemGenBaseSpec.InvalidIndex && !IsMaterialSatisfy(spec.MaterialItemIndex3, spec.MaterialItemAmount3))
            {
                return false;
            }

            if (spec.MaterialItemIndex4 != ItemGenBaseSpec.InvalidIndex && !IsMaterialSatisfy(spec.MaterialItemIndex4, spec.MaterialItemAmount4))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares against the total count of that misc item across the inventory.
        /// </summary>
        public static bool IsMaterialSatisfy(int baseItemIndex, int count)
        {
            return count <= GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(baseItemIndex);
        }

        /// <summary>
        /// Rebuilds hero assignments from FloorReinforceStatus, for example after the account data
        /// has loaded. A new dictionary replaces FloorReinforceLaborParties and is filled as each
        /// floor's party starts. Unlike BeginFloorReinforce, this path does not remove hero actors.
        /// </summary>
        public static void MakeHeroesWork()
        {
            var statusDict = GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus;
            var floorReinforceLaborParties = new Dictionary<long, HeroLaborEventParty>();
            GameInstance.Instance.PlayerData.AccountData.FloorReinforceLaborParties = floorReinforceLaborParties;
            var heroDataManager = GameInstance.Instance.PlayerData.HeroManager;

            foreach (var e in statusDict)
            {
                var reinforceStatus = e.Value;

                List<HeroData> workingHeroes = new List<HeroData>();
                for (int iHeroIndex = 0; iHeroIndex < reinforceStatus.HeroIdList.Count; ++iHeroIndex)
                {
                    var heroID = reinforceStatus.HeroIdList[iHeroIndex];
                    HeroData heroData = heroDataManager.FindById(heroID);
                    // The status map's key is the level ID, which becomes each hero's
                    // OwnerPartyID, just as ret.LevelID does in BeginFloorReinforce.
                    heroData.OwnerPartyID = e.Key;
                    heroData.ActionType.AddActionType(HeroActionType.FloorReinforcing);

                    workingHeroes.Add(heroData);
                }

                var levelData = GameInstance.Instance.PlayerData.LevelManager.FindById(e.Key);

                if (workingHeroes.Count > 0)
                {
                    HeroLaborEventParty reinforceHeroLaborEvent = HeroLaborEventParty.Create(workingHeroes, HeroLaborEventType.FloorReinforce, levelData);
                    GameInstance.Instance.ActorController.StartCoroutine(reinforceHeroLaborEvent.StartWorking());
                    floorReinforceLaborParties.Add(e.Key, reinforceHeroLaborEvent);
                }

                // The reinforce gauge is shown for every status entry, even one with no working
                // heroes.
                var levelUi = levelData.LevelUi as LevelBaseUIForInn;
                levelUi.FloorReinforceGauge.Show();
            }
        }

        /// <summary>
        /// Once the server confirms the boost, the local end time moves 30 seconds earlier and the
        /// menu icon gets the new time. The two-slot boost time list then shifts: slot 0 takes the
        /// old slot 1, and slot 1 takes now. For example, [t0, t1] becomes [t1, now].
        /// </summary>
        public static void BoostWork(long levelID)
        {
            GameInstance.Instance.Network.InnCustomize.BoostFloorReinforce(levelID, () =>
            {
                var reinforceInnLevelInfo = GameInstance.Instance.PlayerData.AccountData.FloorReinforceStatus[levelID];

                reinforceInnLevelInfo.EndTime = reinforceInnLevelInfo.EndTime.AddSeconds(-30);
                MenuItemNewIconControlProcedure.BoostWork(reinforceInnLevelInfo.LevelID, reinforceInnLevelInfo.EndTime);

                var boostTimeList = GameInstance.Instance.PlayerData.AccountData.BoostTimeController[BoostWorkType.FloorReinforce];
                boostTimeList[0] = boostTimeList[1];
                boostTimeList[1] = TimeManager.Now();
            });
        }

        /// <summary>
        /// Returns false only while slot 0 of the boost time list is later than now; a time equal
        /// to now allows a boost.
        /// </summary>
        public static bool IsBoostable()
        {
            var boostTimeList = GameInstance.Instance.PlayerData.AccountData.BoostTimeController[BoostWorkType.FloorReinforce];
            if (boostTimeList[0] > TimeManager.Now())
                return false;

            return true;
        }

        /// <summary>
        /// Dereferences the LevelData of eight floor types, so each one must exist. Returns the
        /// highest level among them.
        /// </summary>
        public static int GetMaxFloorLevelOfTavern()
        {
            var gameInstance = GameInstance.Instance;
            var playerData = gameInstance.PlayerData;
            var levelDataDict = playerData.LevelManager;
            var tavern = levelDataDict.FindLevel(LevelType.Tavern);
            var quest = levelDataDict.FindLevel(LevelType.Quest);
            var restaurant = levelDataDict.FindLevel(LevelType.Restaurant);
            var bedroom = levelDataDict.FindLevel(LevelType.Bedroom);
            var alchemy = levelDataDict.FindLevel(LevelType.Alchemy);
            var blacksmith = levelDataDict.FindLevel(LevelType.Blacksmith);
            var training = levelDataDict.FindLevel(LevelType.TrainingRoom);
            var lobby = levelDataDict.FindLevel(LevelType.Lobby);
            var levelList = new List<int>
	        {
	            tavern.Level,
                quest.Level,
                restaurant.Level,
                bedroom.Level,
                blacksmith.Level,
                alchemy.Level,
                training.Level,
                lobby.Level
	        };

            return levelList.Max();
        }

        /// <summary>
        /// Same eight lookups as GetMaxFloorLevelOfTavern, but returns the lowest level.
        /// </summary>
        public static int GetMinFloorLevelOfTavern()
        {
            var gameInstance = GameInstance.Instance;
            var playerData = gameInstance.PlayerData;
            var levelDataDict = playerData.LevelManager;
            var tavern = levelDataDict.FindLevel(LevelType.Tavern);
            var quest = levelDataDict.FindLevel(LevelType.Quest);
            var restaurant = levelDataDict.FindLevel(LevelType.Restaurant);
            var bedroom = levelDataDict.FindLevel(LevelType.Bedroom);
            var alchemy = levelDataDict.FindLevel(LevelType.Alchemy);
            var blacksmith = levelDataDict.FindLevel(LevelType.Blacksmith);
            var training = levelDataDict.FindLevel(LevelType.TrainingRoom);
            var lobby = levelDataDict.FindLevel(LevelType.Lobby);
            var levelList = new List<int>
	        {
	            tavern.Level,
                quest.Level,
                restaurant.Level,
                bedroom.Level,
                blacksmith.Level,
                alchemy.Level,
                training.Level,
                lobby.Level
	        };

            return levelList.Min();
        }
    }
}
