/*
 * Tests the server's quest handlers directly through ServerStandIn's network calls, with no game
 * client. s.Get runs a call that answers through a callback and returns its result, s.Do returns
 * the failure a call reports or null, and after a refused Get the failure is read from
 * s.LastFailure. Each test signs up a fresh account and then edits its Info directly, such as
 * gold, heroes or weekly missions, to reach a rule. The paths covered are daily and weekly quests
 * fed by hero deaths, main quests with their cost, progress, floors and dialog flags, advent
 * quests paid in gathered items, and the item-collect event.
 */
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using GameServer;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    [TestFixture]
    public class QuestServerTest
    {
        /// <summary>
        /// One shared death report; its hero id 7 and party 1 match the hero that WithHero adds, so
        /// the server accepts it.
        /// </summary>
        private static readonly DungeonHeroDeathInfo Death = new DungeonHeroDeathInfo { HeroID = 7, PartyID = 1, PartyType = PartyType.ScenarioDungeon };

        /// <summary>
        /// Adds hero 7, owned by party 1, to the account under the key "7", the id written as a
        /// string. The death reports need this hero to be accepted.
        /// </summary>
        private static ServerAccount WithHero(ServerAccount account)
        {
            account.Info.HeroInventory["7"] = new HeroInfo { UniqueName = "User", InstanceID = 7, OwnerPartyID = 1 };
            return account;
        }

        [Test]
        public void HeroDeathsCountForTheDailyQuestThenTheWeeklyOne()
        {
            using (var s = new ServerStandIn())
            {
                // The starting stamina is kept so the weekly reward can be measured against it
                // later.
                int stamina = WithHero(s.SignUp("Erin")[0]).Info.stamina;
                s.Network.DungeonMission.HeroDeath(Death);
                s.Network.DungeonMission.HeroDeath(Death);
                // Two accepted deaths raise the daily DeadHeroCount to 2, which is enough for
                // daily quest 1.
                Assert.AreEqual(2, s.Get<Dictionary<QuestSpec.MissionTypes, int>>(s.Network.Quest.UpdateDailyStatus)[QuestSpec.MissionTypes.DeadHeroCount]);
                QuestRewardInfo reward = s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(1, done));
                // Daily quest 1 pays 10 gems.
                Assert.AreEqual((CostType.Gem, 10), (reward.RewardType, reward.RewardAmount));

                // Resetting the weekly missions gives mission 4 alone, and it is cleared next for
                // stamina.
                Assert.AreEqual(new[] { 4 }, s.Get<NewWeeklyMissionStateInfo>(s.Network.Quest.ResetWeeklyMission).WeeklyMissionList);
                Assert.AreEqual(CostType.Stamina, s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(4, done)).RewardType);
                AccountInfo info = s.Get<AccountInfo>(s.Network.Account.Retrieve);
                // Totals after both clears: cash is the initial gems plus 10, stamina is the start
                // plus 5 from the weekly mission, and the quest score is 10.
                Assert.AreEqual((SharedConstants.InitialGemAmount + 10, stamina + 5, 10L), (info.cash, info.stamina, info.QuestScore));
            }
        }

        [Test]
        public void QuestClearAndHeroDeathRefusals()
        {
            using (var s = new ServerStandIn())
            {
                ServerAccount account = WithHero(s.SignUp("Erin")[0]);
                // With no deaths reported yet, quest 1's count is not reached.
                s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(1, done));
                Assert.AreEqual(ServerFailureType.NotEnoughValue, s.LastFailure);
                s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(99, done));
                Assert.AreEqual(ServerFailureType.NotExistQuest, s.LastFailure);
                // Quest 3 is refused while quest 2 is still uncleared.
                s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(3, done));
                Assert.AreEqual(ServerFailureType.PriorQuestNotCleared, s.LastFailure);
                // Emptying the account's weekly list makes mission 4 no longer one of its weekly
                // missions.
                account.Info.WeeklyMissionList.Clear();
                s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(4, done));
                Assert.AreEqual(ServerFailureType.NotWeeklyMission, s.LastFailure);

                // HeroDeath is not awaited through Get, so RunUntil waits for its failure; hero 8
                // does not exist.
                s.Network.DungeonMission.HeroDeath(new DungeonHeroDeathInfo { HeroID = 8, PartyID = 1 });
                s.RunUntil(() => s.LastFailure == ServerFailureType.NoHero);
                // Hero 7 exists but belongs to party 1, not party 2.
                s.Network.DungeonMission.HeroDeath(new DungeonHeroDeathInfo { HeroID = 7, PartyID = 2 });
                s.RunUntil(() => s.LastFailure == ServerFailureType.PartyInfoInvalid);

                // One accepted death is enough for quest 2, which pays gold.
                s.Network.DungeonMission.HeroDeath(Death);
                Assert.AreEqual(CostType.Gold, s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(2, done)).RewardType);
                // Clearing the same quest a second time is refused.
                s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(2, done));
                Assert.AreEqual(ServerFailureType.AlreadyCleared, s.LastFailure);
                // A second accepted death lets quest 3 pass, now that quest 2 is cleared; it pays
                // two of item 1000004.
                s.Network.DungeonMission.HeroDeath(Death);
                ItemInfo item = s.Get<QuestRewardInfo>(done => s.Network.Quest.Clear(3, done)).RewardItem;
                Assert.AreEqual((1000004, 2), (item.BaseItemIndex, item.StackCount));
            }
        }

        [Test]
        public void MainQuestStartedCountedCompletedThenTheNext()
        {
            using (var s = new ServerStandIn())
            {
                s.SignUp("Finn");
                var start = new StartMainQuestInfo { QuestIndex = 1, QuestType = PubRequestType.Playing };
                // Starting a main quest returns the instance id that the clear request must name.
                long instance = s.Get<StartMainQuestResultInfo>(done => s.Network.MainQuest.StartMainQuest(start, done)).InstanceID;
                var clear = new ClearMainQuestInfo { InstanceID = instance };
                s.Get<ClearMainQuestResultInfo>(done => s.Network.MainQuest.CompleteMainQuest(clear, done));
                // Clearing right after the start is refused because no progress has been counted
                // yet.
                Assert.AreEqual(ServerFailureType.NotEnoughValue, s.LastFailure);

                // Reporting progress 3 is accepted, with no failure returned, and makes the clear
                // possible.
                Assert.IsNull(s.Do(done => s.Network.MainQuest.UpdateMainQuestProgress(3, done)));
                ClearMainQuestResultInfo result = s.Get<ClearMainQuestResultInfo>(done => s.Network.MainQuest.CompleteMainQuest(clear, done));
                // Quest 1 pays 500 gold, 5 gems and one kind of item, 1000004.
                Assert.AreEqual((500, 5, 1000004), (result.RewardMoneys[CostType.Gold], result.RewardMoneys[CostType.Gem], result.RewardItems.Single().BaseItemIndex));
                AccountInfo info = s.Get<AccountInfo>(s.Network.Account.Retrieve);
                // Starting quest 1 cost 100 gold, so the balance is the initial gold minus 100
                // plus 500.
                Assert.AreEqual(SharedConstants.InitialGoldAmount - 100 + 500, info.gold);
                // After the clear the account points at quest 2, holds no running instance and
                // lists quest 1 as cleared.
                Assert.AreEqual((2, 0L, new List<int> { 1 }), (info.MainQuestInfo.CurrentQuestIndex, info.MainQuestInfo.CurrentInstanceID, info.MainQuestInfo.ClearedQuests));
            }
        }

        // The main quests after the second build the alchemy room and the restaurant, each on a new top floor the answer names;
        // the restaurant cooks Food from the Fodder of an exploration (its hour and the cooking's ten minutes gone).
        [Test]
        public void MainQuestsAfterTheSecondBuildTheAlchemyRoomAndTheRestaurantWhichCooksExploredFodder()
        {
            using (var s = new ServerStandIn())
            {
                var now = UTCDateTime.Now;
                // The lambda captures the local variable now, so each later change to now also
                // moves the server's battle and shop clock.
                s.Server.BattleAndShopClock = () => now;
                ServerAccount account = s.SignUp("Finn")[0];
                // The hired Knight is the explorer and then the cook.
                long knight = s.Server.HireHero(account, "Knight").InstanceID;     // the shop's free summon
                var built = new List<string>();
                // Each of quests 1 to 4 is started, given progress 3 and cleared in turn.
                for (int quest = 1; quest <= 4; ++quest)
                {
                    var start = new StartMainQuestInfo { QuestIndex = quest, QuestType = PubRequestType.Playing };
                    var clear = new ClearMainQuestInfo { InstanceID = s.Get<StartMainQuestResultInfo>(done => s.Network.MainQuest.StartMainQuest(start, done)).InstanceID };
                    Assert.IsNull(s.Do(done => s.Network.MainQuest.UpdateMainQuestProgress(3, done)));
                    KeyValuePair<long, int> floor = s.Get<ClearMainQuestResultInfo>(done => s.Network.MainQuest.CompleteMainQuest(clear, done)).NewFloorInfo;
                    LevelInfo level;
                    // A floor counts as built only when the level named by the answer exists, sits
                    // on the floor the answer names, and that floor number equals the number of
                    // levels, which makes it the new top floor.
                    if (account.Info.LevelInventory.TryGetValue(floor.Key.ToString(), out level) && level.floor == floor.Value && floor.Value == account.Info.LevelInventory.Count)
                        built.Add(level.SpecName);
                }
                // Only two of the four quests add a new top floor, in this order.
                Assert.AreEqual(new[] { "Shop_01", "Restaurant_01" }, built);

                var explore = new StartExplorationRequestInfo { ExplorationId = 1, PartyMembers = new List<long> { knight } };
                // Explorations are repeated, up to ten times, until the account holds item 301,
                // which the cooking uses.
                for (int i = 0; i < 10 && GameServer.Server.MiscItemCount(account, 301) == 0; ++i)
                {
                    long exploration = s.Get<ExplorationInfo>(done => s.Network.Exploration.Start(explore, done)).InstanceID;
                    // Moving the captured clock forward 60 minutes makes the exploration
                    // finishable.
                    now = now.AddMinutes(60);
                    s.Get<ExplorationResultInfo>(done => s.Network.Exploration.Finish(new FinishExplorationRequestInfo { ExplorationId = exploration }, done));
                }
                var cooking = new StartRestaurantProductionRequestInfo { RestaurantSpecIndex = 1, WorkersID = new List<long> { knight } };
                long meal = s.Get<RestaurantProductionInfo>(done => s.Network.Restaurant.StartProduction(cooking, done)).InstanceID;
                // The stored finish time is set to the present, so the completion does not wait
                // out the cooking time.
                account.Info.RestaurantProductionInfo[meal].FinishTime = UTCDateTime.Now;
                ItemInfo food = s.Get<RestaurantProductInfo>(done => s.Network.Restaurant.CompleteProduction(new CompleteRestaurantProductionRequestInfo { WorkInstanceID = meal }, done)).ResultProduct;
                // The cooking yields two of item 305.
                Assert.AreEqual((305, 2), (food.BaseItemIndex, food.StackCount));
            }
        }

        [Test]
        public void MainQuestRulesFailAndDialogs()
        {
            using (var s = new ServerStandIn())
            {
                ServerAccount account = s.SignUp("Finn")[0];
                var start = new StartMainQuestInfo { QuestIndex = 2, QuestType = PubRequestType.Playing };
                s.Get<StartMainQuestResultInfo>(done => s.Network.MainQuest.StartMainQuest(start, done));
                // Quest 2 cannot start before quest 1 is cleared.
                Assert.AreEqual(ServerFailureType.PriorQuestNotCleared, s.LastFailure);
                start.QuestIndex = 1;
                account.Info.gold = 99;
                s.Get<StartMainQuestResultInfo>(done => s.Network.MainQuest.StartMainQuest(start, done));
                // Starting costs 100 gold, so 99 is refused and exactly 100 is enough.
                Assert.AreEqual(ServerFailureType.NotEnoughGold, s.LastFailure);
                account.Info.gold = 100;
                long instance = s.Get<StartMainQuestResultInfo>(done => s.Network.MainQuest.StartMainQuest(start, done)).InstanceID;
                s.Get<StartMainQuestResultInfo>(done => s.Network.MainQuest.StartMainQuest(start, done));
                // A second start while one main quest is running is refused.
                Assert.AreEqual(ServerFailureType.InvalidOperation, s.LastFailure);

                // Failing a quest needs the running instance id; instance + 1 is refused.
                Assert.AreEqual(ServerFailureType.InvalidOperation, s.Do(done => s.Network.MainQuest.FailMainQuest(new ClearMainQuestInfo { InstanceID = instance + 1 }, done)));
                Assert.IsNull(s.Do(done => s.Network.MainQuest.FailMainQuest(new ClearMainQuestInfo { InstanceID = instance }, done)));
                // Failing clears the running instance and leaves gold at 0, because the 100 paid
                // to start is not given back.
                Assert.AreEqual((0L, 0L), (account.Info.MainQuestInfo.CurrentInstanceID, account.Info.gold));
                // With no main quest running, a progress report is refused.
                Assert.AreEqual(ServerFailureType.InvalidOperation, s.Do(done => s.Network.MainQuest.UpdateMainQuestProgress(1, done)));

                var shown = new MainQuestDialogStatusInfo { DialogStatus = new[] { true, false, false, false, false } };
                // A dialog status with its first flag set is stored and returned unchanged.
                Assert.AreEqual(shown.DialogStatus, s.Get<MainQuestDialogStatusInfo>(done => s.Network.MainQuest.UpdateDialogStatus(shown, done)).DialogStatus);
                // A status of five false flags sent through UpdateDialogStatus is refused.
                s.Get<MainQuestDialogStatusInfo>(done => s.Network.MainQuest.UpdateDialogStatus(new MainQuestDialogStatusInfo { DialogStatus = new bool[5] }, done));
                Assert.AreEqual(ServerFailureType.InvalidOperation, s.LastFailure);
                s.Get<MainQuestDialogStatusInfo>(s.Network.MainQuest.ClearDialogStatus);
                // ClearDialogStatus resets the flags, so reading them back gives five false flags.
                Assert.AreEqual(new bool[5], s.Get<MainQuestDialogStatusInfo>(s.Network.MainQuest.GetDialogStatus).DialogStatus);
            }
        }

        [Test]
        public void AdventQuestGatheredItemsGiveTheDrop()
        {
            using (var s = new ServerStandIn())
            {
                ServerAccount account = s.SignUp("Gwen")[0];
                // Advent quest 2 cannot start before quest 1 is cleared.
                Assert.AreEqual(ServerFailureType.PriorQuestNotCleared, s.Do(done => s.Network.AdventQuest.StartAdventQuest(new StartAdventQuestInfo { QuestID = 2 }, done)));
                Assert.IsNull(s.Do(done => s.Network.AdventQuest.StartAdventQuest(new StartAdventQuestInfo { QuestID = 1 }, done)));
                var complete = new CompleteAdventQuestInfo { QuestID = 1 };
                s.Get<CompleteAdventQuestResultInfo>(done => s.Network.AdventQuest.CompleteAdventQuest(complete, done));
                // Completing is refused while the account lacks the required items.
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, s.LastFailure);

                // Giving two of item 1000003 supplies the material.
                s.Server.GiveItem(account, 1000003, 2);
                ItemInfo drop = s.Get<CompleteAdventQuestResultInfo>(done => s.Network.AdventQuest.CompleteAdventQuest(complete, done)).Rewards.Single();
                Assert.AreEqual((1000004, 3), (drop.BaseItemIndex, drop.StackCount));
                // Completion uses up all of item 1000003, leaving 0, and pays three of item
                // 1000004.
                Assert.AreEqual(0, GameServer.Server.MiscItemCount(account, 1000003));
                // A cleared advent quest cannot be started again.
                Assert.AreEqual(ServerFailureType.AlreadyCleared, s.Do(done => s.Network.AdventQuest.StartAdventQuest(new StartAdventQuestInfo { QuestID = 1 }, done)));
                s.Get<CompleteAdventQuestResultInfo>(done => s.Network.AdventQuest.CompleteAdventQuest(new CompleteAdventQuestInfo { QuestID = 2 }, done));
                // Completing quest 2, which was never started, is refused.
                Assert.AreEqual(ServerFailureType.InvalidOperation, s.LastFailure);
            }
        }

        [Test]
        public void CollectEventItemTradedForTheRewardOnce()
        {
            using (var s = new ServerStandIn())
            {
                ServerAccount account = s.SignUp("Hana")[0];
                // No collect event is set yet, so the tavern has nothing to give.
                Assert.AreEqual(ServerFailureType.NoEventInfo, s.Do(s.Network.CollectEvent.GetPropFromTavern));
                // The event is switched on and set to end an hour from now.
                s.Server.ItemCollectEvent = new ItemCollectEventInfo { IsEvent = true, GMTEndTime = UTCDateTime.Now.AddHours(1) };
                // Without the tavern's prop the reward cannot be traded for.
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, s.Do(done => s.Network.CollectEvent.GetProduct(1, done)));

                Assert.IsNull(s.Do(s.Network.CollectEvent.GetPropFromTavern));
                Assert.IsNull(s.Do(done => s.Network.CollectEvent.GetProduct(1, done)));
                // The trade pays 5 gems and uses up item 1000003, leaving 0.
                Assert.AreEqual((SharedConstants.InitialGemAmount + 5, 0), (account.Info.cash, GameServer.Server.MiscItemCount(account, 1000003)));
                // The same reward can be traded for only once.
                Assert.AreEqual(ServerFailureType.AlreadyReceivedEventReward, s.Do(done => s.Network.CollectEvent.GetProduct(1, done)));
                // A reward index with no spec is refused.
                Assert.AreEqual(ServerFailureType.NoSpec, s.Do(done => s.Network.CollectEvent.GetProduct(9, done)));
            }
        }
    }
}
