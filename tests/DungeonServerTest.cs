using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using static Program.Tests.ServerCalls;

namespace Program.Tests
{
    [TestFixture]
    public class DungeonServerTest
    {
        [Test]
        public void ScenarioStageEnteredAndClearedGivesItsRewardsAndOpensTheNext()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Raider");
                // Ten stamina, so the 5 this stage costs leaves 5, as the asserts check.
                info.stamina = 10;
                long hero = AddHero(info);
                long gold = info.gold;

                var permit = Ask<ScenarioDungeonEnterPermitInfo>(s, done => s.Network.ScenarioDungeon.Enter(
                    new ScenarioDungeonEnterInfo { TargetStageSpec = "Scenario_1_01", PartyMembers = new List<long> { hero } }, done));
                Assert.AreEqual(5, permit.UsedAP);
                Assert.AreEqual(5, info.stamina);

                var result = Ask<ScenarioDungeonReturnPermitInfo>(s, done => s.Network.ScenarioDungeon.Return(
                    new ScenarioDungeonReturnInfo { PartyID = permit.PartyID, PartyMembers = new List<long> { hero } }, done));
                // The stage pays 100 gold, which is added on top of the gold read before entering.
                Assert.AreEqual(100, result.TotalGold);
                Assert.AreEqual(gold + 100, info.gold);
                Assert.AreEqual(2001, result.RewardItems[0].BaseItemIndex);
                // The hero's exp is read from the account's inventory, which is keyed by the hero
                // id as a string.
                Assert.AreEqual(20, info.HeroInventory[hero.ToString()].CurrentExp);
                CollectionAssert.Contains(info.ClearedScenarioDungeonStageNames, "Scenario_1_01");
                // Clearing the first stage unlocks the second, which the refusal test below finds
                // closed on a fresh account.
                CollectionAssert.Contains(info.UnlockedScenarioDungeonStageNames, "Scenario_1_02");
            }
        }

        [Test]
        public void EnteringIsRefusedWithoutPartyStaminaAFreeHeroOrAnOpenStage()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Raider");
                long hero = AddHero(info);
                // A local helper in which only the stage and party vary. A refused entry's reply
                // is ignored, and only LastFailure is checked.
                ScenarioDungeonEnterPermitInfo Enter(string stage, params long[] party) => Ask<ScenarioDungeonEnterPermitInfo>(s, done =>
                    s.Network.ScenarioDungeon.Enter(new ScenarioDungeonEnterInfo { TargetStageSpec = stage, PartyMembers = new List<long>(party) }, done));

                // The empty party is refused first. Each later call clears the last refusal's
                // cause and breaks one more rule, so each call tests a single rule.
                Enter("Scenario_1_01");
                Assert.AreEqual(ServerFailureType.Dungeon_NoParty, s.LastFailure);
                info.stamina = 0;
                Enter("Scenario_1_01", hero);
                Assert.AreEqual(ServerFailureType.NotEnoughStamina, s.LastFailure);
                info.stamina = 50;
                Enter("Scenario_1_02", hero);
                Assert.AreEqual(ServerFailureType.ScenarioDungeon_NotOpenedDungeon, s.LastFailure);
                // A nonzero OwnerPartyID marks the hero as already belonging to a party.
                info.HeroInventory[hero.ToString()].OwnerPartyID = 9;
                Enter("Scenario_1_01", hero);
                Assert.AreEqual(ServerFailureType.Dungeon_BusyHero, s.LastFailure);
                // Stamina is still 50, so none of the refused entries took any.
                Assert.AreEqual(50, info.stamina);
            }
        }

        [Test]
        public void APartyAllDeadComesBackWithNothingUnlessRebornForGemsOrAnAd()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Raider");
                info.stamina = 50;
                long hero = AddHero(info);
                var party = new List<long> { hero };
                long id = Ask<ScenarioDungeonEnterPermitInfo>(s, done => s.Network.ScenarioDungeon.Enter(new ScenarioDungeonEnterInfo { TargetStageSpec = "Scenario_1_01", PartyMembers = party }, done)).PartyID;
                // The death is reported without a callback. With the party's only hero dead, the
                // whole party is dead.
                s.Network.DungeonMission.HeroDeath(new DungeonHeroDeathInfo { PartyID = id, HeroID = hero, PartyType = PartyType.Scenario });

                // UseGem 0 asks for the ad rebirth, which is refused while the account has no ads
                // left.
                Refused(s, ServerFailureType.AdvertisementCount_Zero, done => s.Network.ScenarioDungeon.Rebirth(new ScenarioDungeonRebirthInfo { PartyID = id, UseGem = 0 }, done));
                info.cash = 300;
                // Paying 300 gems with exactly 300 on hand takes the account's gems to 0.
                Assert.IsTrue(Do(s, done => s.Network.ScenarioDungeon.Rebirth(new ScenarioDungeonRebirthInfo { PartyID = id, UseGem = 300 }, done)));
                Assert.AreEqual(0, info.cash);

                // A second death after the rebirth, so the party returns all dead.
                s.Network.DungeonMission.HeroDeath(new DungeonHeroDeathInfo { PartyID = id, HeroID = hero, PartyType = PartyType.Scenario });
                var result = Ask<ScenarioDungeonReturnPermitInfo>(s, done => s.Network.ScenarioDungeon.Return(new ScenarioDungeonReturnInfo { PartyID = id, PartyMembers = party }, done));
                Assert.AreEqual(0, result.TotalGold);
                CollectionAssert.IsEmpty(info.ClearedScenarioDungeonStageNames);
                // Even a return with nothing gained frees the hero from its party.
                Assert.AreEqual(0, info.HeroInventory[hero.ToString()].OwnerPartyID);
            }
        }

        [Test]
        public void WeeklyDungeonOpensOnItsDayAndItsCountIsResetOnceADayForGems()
        {
            using (var s = new ServerStandIn())
            {
                s.Server.BattleAndShopClock = () => new UTCDateTime(2024, 1, 2, 12, 0, 0);   // a Tuesday
                AccountInfo info = SignIn(s, "Raider");
                info.stamina = 50;
                var enter = new WeeklyDungeonEnterInfo { TargetStageSpec = "Weekly_Monday", PartyMembers = new List<long> { AddHero(info) } };
                // Entering the Monday stage under a Tuesday clock is refused because of the day.
                Ask<WeeklyDungeonEnterPermitInfo>(s, done => s.Network.WeeklyDungeon.Enter(enter, done));
                Assert.AreEqual(ServerFailureType.WeeklyDungeon_InvalidDay, s.LastFailure);

                s.Server.BattleAndShopClock = () => new UTCDateTime(2024, 1, 1, 12, 0, 0);   // a Monday
                // Five clears earlier on the same day are enough to reach the entrance limit.
                info.WeeklyDungeonCleraedCount = 5;
                info.WeeklyDungeonCleraedTime = new UTCDateTime(2024, 1, 1, 8, 0, 0);
                Ask<WeeklyDungeonEnterPermitInfo>(s, done => s.Network.WeeklyDungeon.Enter(enter, done));
                Assert.AreEqual(ServerFailureType.WeeklyDungeon_ReachedMaxEntranceCount, s.LastFailure);
                info.cash = 500;
                // The reset costs gems, so cash is set first. A second reset on the same day is
                // refused.
                Assert.IsTrue(Do(s, done => s.Network.WeeklyDungeon.Reset(done)));
                Refused(s, ServerFailureType.WeeklyDungeon_AlreadyRefreshed, done => s.Network.WeeklyDungeon.Reset(done));
                Assert.IsNotNull(Ask<WeeklyDungeonEnterPermitInfo>(s, done => s.Network.WeeklyDungeon.Enter(enter, done)));
            }
        }

        [Test]
        public void GuerrillaDungeonIsEnteredWhileOpenAndClosesWhenCleared()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Raider");
                info.stamina = 50;
                var enter = new GuerrillaDungeonEnterInfo { TargetStageSpec = "Guerrilla_01", PartyMembers = new List<long> { AddHero(info) } };
                // This Enter also takes a failover handler. This handler records the failure and
                // returns NONE. The stage has not been added yet, so entry is refused as past its
                // time.
                Ask<GuerrillaDungeonEnterPermitInfo>(s, done => s.Network.GuerrillaDungeon.Enter(enter, done, f => { s.LastFailure = f; return Inn.Client.Network.RawClients.FailoverActions.NONE; }));
                Assert.AreEqual(ServerFailureType.GuerrillaUnableStatusTimeOver, s.LastFailure);

                Assert.IsTrue(Do(s, done => s.Network.GuerrillaDungeon.Add(new GuerrillaDungeonAddInfo { TargetStageSpec = "Guerrilla_01" }, done)));
                Assert.IsTrue(Ask<GuerrillaDungeonListInfo>(s, done => s.Network.GuerrillaDungeon.Retrieve(done)).List.ContainsKey("Guerrilla_01"));
                // Once the stage is added, the same request is accepted; the null passes no
                // failover handler.
                long id = Ask<GuerrillaDungeonEnterPermitInfo>(s, done => s.Network.GuerrillaDungeon.Enter(enter, done, null)).PartyID;
                var result = Ask<GuerrillaDungeonReturnPermitInfo>(s, done => s.Network.GuerrillaDungeon.Return(new GuerrillaDungeonReturnInfo { PartyID = id, PartyMembers = enter.PartyMembers }, done));
                Assert.AreEqual(300, result.RewardGold);
                // Clearing the stage removes it from the account's list of open guerrilla
                // dungeons.
                CollectionAssert.IsEmpty(info.GuerrillaDungeonOpenInfo);
            }
        }

        [Test]
        public void APartyLeftInADungeonIsRetriedOrGivenUp()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Raider");
                info.stamina = 50;
                long hero = AddHero(info);
                // A fresh account has nothing to retry, so removing the retry record is refused.
                Refused(s, ServerFailureType.Dungeon_NoRecordToRetry, done => s.Network.RetryDungeon.Remove(done));
                long id = Ask<ScenarioDungeonEnterPermitInfo>(s, done => s.Network.ScenarioDungeon.Enter(new ScenarioDungeonEnterInfo { TargetStageSpec = "Scenario_1_01", PartyMembers = new List<long> { hero } }, done)).PartyID;

                // Entering leaves an unfinished record, and the retry call returns that party's id
                // and its scenario type.
                var retry = Ask<RetryDungeonInfo>(s, done => s.Network.RetryDungeon.Retry(done));
                Assert.AreEqual(id, retry.PartyID);
                Assert.AreEqual(RetryDungeonType.Scenario, retry.Type);
                Assert.IsTrue(Do(s, done => s.Network.RetryDungeon.Remove(done)));
                Assert.IsFalse(info.HasUnfinishedDungeonRecord);
                Assert.AreEqual(0, info.HeroInventory[hero.ToString()].OwnerPartyID);
            }
        }

        [Test]
        public void ExplorationOfAnOpenRegionFinishesAtItsTimeOrSoonerForGems()
        {
            using (var s = new ServerStandIn())
            {
                var now = new UTCDateTime(2024, 1, 1, 12, 0, 0);
                // The clock lambda reads the local now, so reassigning now further down moves the
                // server's time.
                s.Server.BattleAndShopClock = () => now;
                AccountInfo info = SignIn(s, "Explorer");
                // With the tutorial marked as cleared, only the region lock is left to refuse the
                // start.
                info.IsExplorationTutoCleared = true;
                var start = new StartExplorationRequestInfo { ExplorationId = 1, PartyMembers = new List<long> { AddHero(info) } };
                Ask<ExplorationInfo>(s, done => s.Network.Exploration.Start(start, done));
                Assert.AreEqual(ServerFailureType.LockedExploration, s.LastFailure);

                info.UnlockedExplorationRegions.Add(1);
                long gold = info.gold;
                ExplorationInfo exploration = Ask<ExplorationInfo>(s, done => s.Network.Exploration.Start(start, done));
                // Starting an exploration costs 100 gold.
                Assert.AreEqual(gold - 100, info.gold);
                Ask<ExplorationResultInfo>(s, done => s.Network.Exploration.Finish(new FinishExplorationRequestInfo { ExplorationId = exploration.InstanceID }, done));
                Assert.AreEqual(ServerFailureType.FinishTimeIsNotYetCome, s.LastFailure);

                // Sixty minutes later is enough for the finish time to have come.
                now = now.AddMinutes(60);
                var result = Ask<ExplorationResultInfo>(s, done => s.Network.Exploration.Finish(new FinishExplorationRequestInfo { ExplorationId = exploration.InstanceID }, done));
                Assert.AreEqual(3, result.RewardItems.Count);
                // Finishing removes the party from the account's list of parties out exploring.
                CollectionAssert.IsEmpty(info.PartiesInExploration);
            }
        }
    }
}
