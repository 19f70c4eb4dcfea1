using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The server stand-in's inn paths (floor reinforce, pub requests, mercenary broker, game room) through the client's services.</summary>
    [TestFixture]
    public class InnServerTest
    {
        private ServerStandIn s;
        private AccountInfo info;

        [SetUp]
        public void SignIn()
        {
            s = new ServerStandIn();
            bool created = false;
            AuthLoginToClient login = null;
            s.Network.Account.Create("Innkeeper", "inn", PlatformTypes.Test, LanguageType.English, () => created = true, Fail);
            s.RunUntil(() => created);
            s.Network.Auth.Login("inn", PlatformTypes.Test, r => login = r, Fail);
            s.RunUntil(() => login != null);
            // Later requests are sent under the ID that the login returned.
            s.Network.SetAccountID(login.AccountID);
            info = s.Server.Accounts[login.AccountID].Info;
            // Any levels the new account starts with are removed, so the levels each test adds are
            // the only ones.
            info.LevelInventory.Clear();    // each test builds its own inn
            info.MercenaryBroker = null;    // and draws its broker's offers
        }

        [TearDown]
        public void Close()
        {
            s.Dispose();
        }

        [Test]
        public void FloorReinforceBeginsIsBoostedAndEndsAtOnceForGems()
        {
            // Instance 11 is the inn owner's room at level 1. Begin targets level 2.
            AddLevel(LevelType.InnOwnerRoom, 11, 1);
            AddHero("Knight_01", 1);
            AddHero("Knight_01", 2);
            AddItem(300001, 2);

            // Heroes 1 and 2 and both units of item 300001 start the reinforcement at a cost of
            // 1000 gold and 600 seconds.
            FloorReinforceStatusInfo status = Begin(LevelType.InnOwnerRoom, 1, 2);
            Assert.AreEqual(1000, status.UsedGold);
            Assert.AreEqual(600, (status.EndTime - status.BeginTime).TotalSeconds, 1, "the party's mastery is the spec's: the spec's time");
            Assert.AreEqual(SharedConstants.InitialGoldAmount - 1000, info.gold);
            // Both units of the material were used up.
            Assert.IsEmpty(info.MiscItemInventory);

            Assert.IsTrue(Ask(cb => s.Network.InnCustomize.BoostFloorReinforce(11, cb)));
            // The boost moves the end 30 seconds earlier, from 600 to 570 seconds after the start.
            Assert.AreEqual(570, (info.FloorReinforceStatus[11].EndTime - status.BeginTime).TotalSeconds, 1);

            // The gem cost is computed with the same shared calculator from the times that apply
            // here, so the amount sent matches the amount the server expects.
            int gem = CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.FloorReinforce, 570, 600);
            Assert.IsTrue(Ask(cb => s.Network.InnCustomize.ImmediateEndFloorReinforce(11, gem, cb, Fail)), "end: " + s.LastFailure);
            Assert.AreEqual(2, info.LevelInventory["11"].Level);
            Assert.AreEqual(SharedConstants.InitialGemAmount - gem, info.cash);
            Assert.AreEqual(12, info.HeroInventory["1"].BuildPoint, "10 + 5 build points, up to the spec's 12");
            // Finishing removes the room's reinforcement status.
            Assert.IsEmpty(info.FloorReinforceStatus);
        }

        [Test]
        public void FloorReinforceNeedsMasteryMaterialsFreeHeroesAndTheInnOwnersRoomLevel()
        {
            AddLevel(LevelType.InnOwnerRoom, 11, 1);
            AddLevel(LevelType.Pub, 12, 1);
            AddHero("Knight_01", 1);
            AddHero("Knight_01", 2);
            AddHero("Archer_01", 3);

            // Hero 3 alone, an Archer, is refused as an invalid build request.
            Refused(ServerFailureType.InnCustomize_InvalidBuildRequest, () => Begin(LevelType.InnOwnerRoom, 3));
            // With heroes 1 and 2 but no item 300001 in stock, the start is refused for lack of
            // materials.
            Refused(ServerFailureType.InnCustomize_NotEnoughMaterial, () => Begin(LevelType.InnOwnerRoom, 1, 2));
            // The pub cannot be raised to 2 while the inn owner's room is at level 1.
            Refused(ServerFailureType.LowInnOwnerRoomReinforceLevel, () => Begin(LevelType.Pub, 1));
            // Putting hero 3 in a bed makes it busy, so including it in a party is refused.
            info.BedInfo[1] = new UsingBedInfo { UsingHeroId = 3 };
            Refused(ServerFailureType.BusyHero, () => Begin(LevelType.InnOwnerRoom, 1, 3));
            AddItem(300001, 2);
            Assert.IsNotNull(Begin(LevelType.InnOwnerRoom, 1, 2));
            // A second start for the same room is refused while one is running.
            Refused(ServerFailureType.AlreadyFloorReinforceBegan, () => Begin(LevelType.InnOwnerRoom, 1, 2));
        }

        [Test]
        public void FloorReinforceEndsFreeOnlyWhenItsTimeIsOverAndCancelsWithoutRefund()
        {
            AddLevel(LevelType.InnOwnerRoom, 11, 1);
            AddLevel(LevelType.Pub, 12, 1);
            AddHero("Knight_01", 1);
            AddHero("Knight_01", 2);
            AddItem(300001, 2);
            Begin(LevelType.InnOwnerRoom, 1, 2);

            // Cancelling the inn owner room's running reinforcement is refused outright.
            Refused(ServerFailureType.InvalidOperation, () => Ask(cb => s.Network.InnCustomize.CancelFloorReinforce(11, cb, Fail)));
            // Finishing at once is refused with both 0 and 101 gems while time is left.
            Refused(ServerFailureType.NotEnoughPayBalance, () => Ask(cb => s.Network.InnCustomize.ImmediateEndFloorReinforce(11, 0, cb, Fail)));
            Refused(ServerFailureType.NotEnoughPayBalance, () => Ask(cb => s.Network.InnCustomize.ImmediateEndFloorReinforce(11, 101, cb, Fail)));
            // Moving the end time into the past makes a boost invalid, while finishing with 0 gems
            // is accepted and takes no gems.
            info.FloorReinforceStatus[11].EndTime = UTCDateTime.Now.AddSeconds(-1);
            Refused(ServerFailureType.InvalidBoostRequest_FloorReinforce, () => Ask(cb => s.Network.InnCustomize.BoostFloorReinforce(11, cb)));
            Assert.IsTrue(Ask(cb => s.Network.InnCustomize.ImmediateEndFloorReinforce(11, 0, cb, Fail)));
            Assert.AreEqual(SharedConstants.InitialGemAmount, info.cash);

            Begin(LevelType.Pub, 1);
            Assert.IsTrue(Ask(cb => s.Network.InnCustomize.CancelFloorReinforce(12, cb, Fail)));
            // The room's reinforcement cost 1000, so the pub's took 500. Cancelling keeps it: 1000
            // + 500 = 1500 spent.
            Assert.AreEqual(SharedConstants.InitialGoldAmount - 1500, info.gold);
            Assert.AreEqual(1, info.LevelInventory["12"].Level);
            // After the cancel no status remains, so a second cancel finds nothing.
            Refused(ServerFailureType.CannotFindReinforceStatus, () => Ask(cb => s.Network.InnCustomize.CancelFloorReinforce(12, cb, Fail)));
        }

        [Test]
        public void PubRequestIsListedTakenAndCompletedForItsRewards()
        {
            AddLevel(LevelType.Pub, 12, 1);
            // The first refresh of the day is free and lists specs 101 and 201.
            RefreshPubRequestResultInfo list = Refresh(0);
            CollectionAssert.AreEquivalent(new[] { 101, 201 }, list.CommissionList.Values);
            long id = list.CommissionList.First(p => p.Value == 101).Key;
            Assert.AreEqual(id, StartRequest(id, 101).InstanceID);
            // Three units of item 300001 are added before completion, and the completion takes
            // them.
            AddItem(300001, 3);

            CompletePubRequestResultInfo done = Ask<CompletePubRequestResultInfo>(cb => s.Network.PubRequest.CompletePubRequest(new CompletePubRequestInfo { InstanceID = id }, cb));
            Assert.AreEqual(350, done.RewardMoneys[CostType.GOLD], "300 and the pub level's 50");
            Assert.AreEqual(300002, done.RewardItems.Single().BaseItemIndex);
            Assert.AreEqual(102, done.NextRequestSpecIndex, "the next request of the group takes its place");
            Assert.AreEqual(SharedConstants.InitialGoldAmount + 350, info.gold);
            // The 300001 stack is gone, and only the reward item remains.
            Assert.AreEqual(300002, info.MiscItemInventory.Values.Single().BaseItemIndex, "the collected items are taken");
        }

        [Test]
        public void PubRequestIsTakenOnceAndCompletedOnlyWhenItsConditionHolds()
        {
            AddLevel(LevelType.Pub, 12, 1);
            Dictionary<long, int> list = Refresh(0).CommissionList;
            // Spec 101 is completed with items and spec 201 by raising the pub's level, as the
            // rest of the test shows.
            long collecting = list.First(p => p.Value == 101).Key, acting = list.First(p => p.Value == 201).Key;

            Refused(ServerFailureType.HaveNotStartedYet, () => Complete(collecting));
            Refused(ServerFailureType.PubRequest_WrongCommissionSpec, () => StartRequest(acting, 101));
            StartRequest(collecting, 101);
            Refused(ServerFailureType.AlreadyStarted, () => StartRequest(collecting, 101));
            Refused(ServerFailureType.PubRequestNotCleared, () => Complete(collecting));
            // Cancelling uses the same request type as completing.
            Assert.IsNotNull(Ask<CompletePubRequestResultInfo>(cb => s.Network.PubRequest.CancelPubRequest(new CompletePubRequestInfo { InstanceID = collecting }, cb)));
            Assert.IsNotNull(StartRequest(collecting, 101), "a cancelled request can be taken again");

            StartRequest(acting, 201);
            Refused(ServerFailureType.PubRequestNotCleared, () => Complete(acting));
            // Raising the pub to level 2 satisfies spec 201, whose reward is 20 mileage.
            info.LevelInventory["12"].Level = 2;
            Assert.AreEqual(20, Complete(acting).RewardMoneys[CostType.MILEAGE]);
        }

        [Test]
        public void PubRequestListIsRefreshedFreeOnceADayAndOnceForGems()
        {
            AddLevel(LevelType.Pub, 12, 1);
            Refresh(0);
            // A second free refresh on the same day is refused.
            Refused(ServerFailureType.NotYet, () => Refresh(0));

            // With 201 marked cleared and the stage cleared, the gem refresh lists 101 and 301
            // instead of 201.
            info.PubRequestInfo.ClearedUniqueRequests.Add(201);
            info.ClearedScenarioDungeonStageNames.Add("Stage_01_01");
            CollectionAssert.AreEquivalent(new[] { 101, 301 }, Refresh(SharedConstants.PubRequestRefreshGemCost).CommissionList.Values,
                "no unique request cleared; the stage's request once the stage is cleared");
            Assert.AreEqual(SharedConstants.InitialGemAmount - SharedConstants.PubRequestRefreshGemCost, info.cash);
            // After the gem refresh, another refresh for gems is refused too.
            Refused(ServerFailureType.PubRequest_AlreadyRefreshed, () => Refresh(SharedConstants.PubRequestRefreshGemCost));
        }

        [Test]
        public void MercenaryBrokerOffersAreDrawnAndHeroesTradedForTheirRewards()
        {
            // Six Mage1 heroes with IDs 1 to 6.
            for (long id = 1; id <= 6; id++)
                AddHero("Mage1", id);
            // Party 1 holds hero 1 in slot 0 and hero 3 in slot 1.
            info.PartyInfo[1] = new PartyInfo(1, new Dictionary<int, long> { { 0, 1 }, { 1, 3 } });

            // An update at 0 gems draws the day's offers, 2 and 3 among them.
            MercenaryBrokerUpdatePermitInfo update = Ask<MercenaryBrokerUpdatePermitInfo>(cb => s.Network.MercenaryBroker.Update(0, cb));
            CollectionAssert.AreEquivalent(new[] { 2, 3 }, update.Info.TradeIds);

            // Trading heroes 1 and 2 for offer 2 leaves four heroes (3 to 6), and hero 1 is also
            // taken out of party 1.
            MercenaryTradeResultInfo trade = Ask<MercenaryTradeResultInfo>(cb => s.Network.MercenaryBroker.Trade(2, new List<long> { 1, 2 }, cb, Fail));
            Assert.AreEqual(new[] { 600, 20, 10 }, new[] { trade.HonorPoint, trade.Gem, trade.Stamina });
            Assert.AreEqual(300002, trade.AdditionalRewards.Single().BaseItemIndex);
            Assert.AreEqual(SharedConstants.InitialGemAmount + 20, info.cash);
            Assert.AreEqual(600, info.mileage);
            CollectionAssert.AreEquivalent(new long[] { 3, 4, 5, 6 }, info.HeroInventory.Values.Select(h => h.InstanceID));
            CollectionAssert.AreEqual(new long[] { 3 }, info.PartyInfo[1].HeroList.Values);
        }

        [Test]
        public void MercenaryTradeNeedsAnOfferOfTheDayMatchingHeroesAndFourHeroesStaying()
        {
            for (long id = 1; id <= 4; id++)
                AddHero("Knight_01", id);
            AddHero("Archer_01", 5);
            Ask<MercenaryBrokerUpdatePermitInfo>(cb => s.Network.MercenaryBroker.Update(0, cb));
            // A second free update on the same day is refused.
            Refused(ServerFailureType.MercenaryBroker_WrongGemForUpdate, () => Ask<MercenaryBrokerUpdatePermitInfo>(cb => s.Network.MercenaryBroker.Update(0, cb)));

            // Offer 9 is not on the list.
            Refused(ServerFailureType.MercenaryBroker_InvalidTradeId, () => Trade(9, 1));
            // Hero 5, the Archer, does not match offer 2.
            Refused(ServerFailureType.HeroNotMatchedForTradeMercenaryBroker, () => Trade(2, 5));
            // There are five heroes, so trading two would leave three, below the four that must
            // stay.
            Refused(ServerFailureType.MercenaryBroker_MinimumHeroCountLimit, () => Trade(2, 1, 2));
            // Once the next update time has passed, a trade for offer 2 is refused.
            info.MercenaryBroker.NextUpdateTime = UTCDateTime.Now.AddSeconds(-1);
            Refused(ServerFailureType.InvalidTradeTime, () => Trade(2, 1));
            Assert.AreEqual(500, Trade(1, 5).Gold, "the offer always on the list");
        }

        [Test]
        public void GameRoomGamblerLeavesItsPersonalitysGold()
        {
            AddLevel(LevelType.GameRoom, 13, 1);
            AddHero("Knight_01", 1);
            AddHero("Archer_01", 2);
            // The Gambler's play adds 150 gold to the account rather than taking it.
            GamerAfterPlayInfo played = Play(1, 13, "Gambler");
            Assert.AreEqual(150, played.UsedGold);
            Assert.AreEqual(SharedConstants.InitialGoldAmount + 150, info.gold);

            // Room 99 does not exist.
            Refused(ServerFailureType.NoLevel, () => Play(1, 99, "Gambler"));
            Refused(ServerFailureType.InvalidHero, () => Play(1, 13, "Miser"));
            // Hero 2 in a bed is busy and cannot play.
            info.BedInfo[1] = new UsingBedInfo { UsingHeroId = 2 };
            Refused(ServerFailureType.BusyHero, () => Play(2, 13, "Gambler"));
        }

        private FloorReinforceStatusInfo Begin(LevelType type, params long[] heroes)
        {
            // The target level is always 2, so the callers' level 1 rooms are raised by one.
            var request = new ReinforceInnLevelRequestInfo { LevelType = type, TargetLevel = 2, Heroes = heroes.ToList() };
            return Ask<FloorReinforceStatusInfo>(cb => s.Network.InnCustomize.BeginFloorReinforce(request, cb));
        }

        private RefreshPubRequestResultInfo Refresh(int gem)
        {
            return Ask<RefreshPubRequestResultInfo>(cb => s.Network.PubRequest.RefreshPubRequest(new RefreshPubRequestInfo { UseGem = gem }, cb));
        }

        private StartPubRequestResultInfo StartRequest(long id, int spec)
        {
            var request = new StartPubRequestInfo { InstanceID = id, RequestSpecIndex = spec };
            return Ask<StartPubRequestResultInfo>(cb => s.Network.PubRequest.StartPubRequest(request, cb));
        }

        private CompletePubRequestResultInfo Complete(long id)
        {
            return Ask<CompletePubRequestResultInfo>(cb => s.Network.PubRequest.CompletePubRequest(new CompletePubRequestInfo { InstanceID = id }, cb));
        }

        private MercenaryTradeResultInfo Trade(int tradeID, params long[] heroes)
        {
            return Ask<MercenaryTradeResultInfo>(cb => s.Network.MercenaryBroker.Trade(tradeID, heroes.ToList(), cb, Fail));
        }

        private GamerAfterPlayInfo Play(long hero, long room, string personality)
        {
            return Ask<GamerAfterPlayInfo>(cb => s.Network.GameRoom.Start(new GamerInfo { HeroID = hero, GameRoomID = room, Personality = personality }, cb));
        }

        private void AddLevel(LevelType type, long id, int level)
        {
            // The level spec is chosen from the type, and the instance ID doubles as the inventory
            // key.
            info.LevelInventory[id.ToString()] = new LevelInfo { InstanceID = id, SpecName = CommonCalculator.GetLevelSpecNameFromInnLevelType(type), Level = level };
        }

        private void AddHero(string name, long id)
        {
            // Heroes are added at level 10, keyed by their instance ID.
            info.HeroInventory[id.ToString()] = new HeroInfo { UniqueName = name, InstanceID = id, CurrentLevel = 10, BuildPoint = -1 };
        }

        private void AddItem(int baseItemIndex, int count)
        {
            // Keys start at 900 and follow the stack count: the first item is 900, the second 901.
            long id = 900 + info.MiscItemInventory.Count;
            info.MiscItemInventory[id.ToString()] = new ItemInfo { Id = id, BaseItemIndex = baseItemIndex, StackCount = count };
        }

        private FailoverActions Fail(ServerFailureType failure)
        {
            // The failure is recorded for Ask and Refused, and returning NONE gives no further
            // handling.
            s.LastFailure = failure;
            return FailoverActions.NONE;
        }

        // Sends a request and runs frames until it is answered: the answer, or default with s.LastFailure set.
        private T Ask<T>(Action<CallbackDelegate<T>> send)
        {
            // Clearing LastFailure first keeps a failure from an earlier request from ending this
            // wait or passing a later Refused check.
            s.LastFailure = null;
            bool answered = false;
            T answer = default(T);
            send(r => { answer = r; answered = true; });
            // The loop stops on the first of the two outcomes, the answer or a failure.
            s.RunUntil(() => answered || s.LastFailure != null);
            // On failure the result is default(T): null for result types, and false for the bool
            // overload.
            return answer;
        }

        private bool Ask(Action<CallbackDelegate> send)
        {
            // The callback without a value is turned into true, so success returns true and a
            // failure returns false.
            return Ask<bool>(cb => send(() => cb(true)));
        }

        private void Refused(ServerFailureType expected, Action request)
        {
            // The request's own value is discarded. Only the failure that Ask stored is compared.
            request();
            Assert.AreEqual(expected, s.LastFailure);
        }
    }
}
