using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>A signed-in account of the server stand-in, and calls through the game's own services.</summary>
    internal class Player
    {
        public readonly ServerStandIn S;
        /// <summary>
        /// The server's own account object, which tests read and also change directly to set up a
        /// case.
        /// </summary>
        public readonly ServerAccount Account;

        public Player(ServerStandIn s)
        {
            S = s;
            // Creating returns no value, so its callback passes null to finish the call.
            Call(done => s.Network.Account.Create("Keeper", "token", PlatformTypes.Test, LanguageType.English, () => done(null), f => { s.LastFailure = f; return FailoverActions.NONE; }));
            var login = Call<AuthLoginToClient>(done => s.Network.Auth.Login("token", PlatformTypes.Test, r => done(r), f => { s.LastFailure = f; return FailoverActions.NONE; }));
            s.Network.SetAccountID(login.AccountID);
            Account = s.Server.Accounts[login.AccountID];
            // With the inventory cleared, a training start is refused with NoLevel until Room adds
            // a training room, as the busy-heroes test checks.
            Info.LevelInventory.Clear();    // each test builds its own inn
        }

        public AccountInfo Info { get { return Account.Info; } }

        public HeroInfo Hire(string name) { return S.Server.HireHero(Account, name); }

        /// <summary>
        /// Adds a level-1 room of the given spec under a fresh instance id, keyed by that id's
        /// string form like the rest of the inventory.
        /// </summary>
        public LevelInfo Room(string spec)
        {
            var room = new LevelInfo { InstanceID = Account.NewInstanceID(), SpecName = spec, Level = 1 };
            Info.LevelInventory[room.InstanceID.ToString()] = room;
            return room;
        }

        /// <summary>Runs a call until its answer comes (returned) or it is refused (null, LastFailure set).</summary>
        public T Call<T>(Action<Action<T>> call)
        {
            // Cleared first so that a failure left over from an earlier call does not end this one
            // at once.
            S.LastFailure = null;
            bool done = false;
            T result = default(T);
            call(r => { result = r; done = true; });
            // On a refusal the result stays default(T): null for a reference type, 0 for an int.
            S.RunUntil(() => done || S.LastFailure != null);
            return result;
        }

        /// <summary>
        /// For calls whose answer carries nothing: it wraps the callback to set its own flag, so
        /// true means the answer came and false that it did not, whatever the object passed was.
        /// </summary>
        public bool Call(Action<Action<object>> call)
        {
            bool done = false;
            Call<object>(d => call(r => { done = true; d(r); }));
            return done;
        }

        /// <summary>The refusal of a call that must be refused.</summary>
        public ServerFailureType Refused(Action<Action<object>> call)
        {
            Assert.IsFalse(Call(call), "not refused");
            return S.LastFailure.Value;
        }
    }

    [TestFixture]
    public class HeroServerTest
    {
        [Test]
        public void TrainingGivesExpAndLevelsUp()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                p.Room("TrainingRoom_01");
                HeroInfo hero = p.Hire("Knight1");
                Assert.IsTrue(p.Call(d => s.Network.Hero.HireNotifyCheck(hero.InstanceID, () => d(null))));
                Assert.IsTrue(hero.IsHiredNotiSeen);

                var training = p.Call<HeroTrainingInfo>(d => s.Network.TrainingRoom.StartTraining(hero.InstanceID, 1, r => d(r)));
                Assert.AreEqual(100, training.UsedGold);
                Assert.AreEqual(20000 - 100, p.Info.gold);
                // Completing at once with 0 gems is refused while time is left; moving FinishTime
                // to now lets the same call complete.
                Assert.AreEqual(ServerFailureType.TooLowGemCostToImmediatelyComplete, p.Refused(d => s.Network.TrainingRoom.CompleteTraining(hero.InstanceID, 0, () => d(null))));
                p.Info.TrainingRoomInfo[1].FinishTime = UTCDateTime.Now;
                Assert.IsTrue(p.Call(d => s.Network.TrainingRoom.CompleteTraining(hero.InstanceID, 0, () => d(null))));
                // The hero reaches level 2 and keeps no exp; the assert message calls that level
                // the maximum.
                Assert.AreEqual(2, hero.CurrentLevel);
                Assert.AreEqual(0, hero.CurrentExp, "max level keeps no exp");
            }
        }

        /// <summary>
        /// With no room, a start is refused with NoLevel. Once the hero trains, it cannot start
        /// again, and a second hero is refused at index 0 and at index 2. After a cancel, a second
        /// cancel finds nothing in training.
        /// </summary>
        [Test]
        public void TrainingRefusesBusyHeroesAndScarecrowsAndCancels()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                HeroInfo hero = p.Hire("Knight1"), other = p.Hire("Knight1");
                Assert.AreEqual(ServerFailureType.NoLevel, p.Refused(d => s.Network.TrainingRoom.StartTraining(hero.InstanceID, 0, r => d(r))));
                p.Room("TrainingRoom_01");
                p.Call<HeroTrainingInfo>(d => s.Network.TrainingRoom.StartTraining(hero.InstanceID, 0, r => d(r)));
                Assert.AreEqual(ServerFailureType.BusyHero, p.Refused(d => s.Network.TrainingRoom.StartTraining(hero.InstanceID, 1, r => d(r))));
                Assert.AreEqual(ServerFailureType.TrainingRoom_BusyScareCrow, p.Refused(d => s.Network.TrainingRoom.StartTraining(other.InstanceID, 0, r => d(r))));
                Assert.AreEqual(ServerFailureType.TrainingRoom_BusyScareCrow, p.Refused(d => s.Network.TrainingRoom.StartTraining(other.InstanceID, 2, r => d(r))));
                Assert.IsTrue(p.Call(d => s.Network.TrainingRoom.CancelTraining(hero.InstanceID, () => d(null))));
                Assert.AreEqual(ServerFailureType.Hero_NotInTraining, p.Refused(d => s.Network.TrainingRoom.CancelTraining(hero.InstanceID, () => d(null))));
                // 99 gold is one short of the 100 that a training start cost in the first test.
                p.Info.gold = 99;
                Assert.AreEqual(ServerFailureType.NotEnoughGold, p.Refused(d => s.Network.TrainingRoom.StartTraining(hero.InstanceID, 0, r => d(r))));
            }
        }

        // A new account of the tutorial (its four heroes, no more given): the first two main quests open the exploration,
        // whose Fodder (the finds seeded) the tutorial's Knight, at its highest level after a training finished at once for
        // gems, evolves with.
        [Test]
        public void ATutorialKnightAtItsHighestLevelEvolvesWithTheFodderOfAnExploration()
        {
            // NewAccountTutorial makes the sign-in create the tutorial account. Each of quests 1
            // and 2 is started, reported at progress 3 and completed.
            using (var s = new ServerStandIn())
            {
                s.Server.NewAccountTutorial = true;
                AccountInfo info = ServerCalls.SignIn(s, "Keeper");
                HeroInfo knight = info.HeroInventory.Values.First(h => h.UniqueName == "Knight1");
                for (int quest = 1; quest <= 2; ++quest)
                {
                    var start = new StartMainQuestInfo { QuestIndex = quest, QuestType = Inn.Network.API.Definitions.Spec.PubRequestType.Playing };
                    long instance = ServerCalls.Ask<StartMainQuestResultInfo>(s, d => s.Network.MainQuest.StartMainQuest(start, d)).InstanceID;
                    Assert.IsTrue(ServerCalls.Do(s, d => s.Network.MainQuest.UpdateMainQuestProgress(3, d)));
                    Assert.IsNotNull(ServerCalls.Ask<ClearMainQuestResultInfo>(s, d => s.Network.MainQuest.CompleteMainQuest(new ClearMainQuestInfo { InstanceID = instance }, d)));
                }

                var explore = new StartExplorationRequestInfo { ExplorationId = 1, PartyMembers = new List<long> { knight.InstanceID } };
                ExplorationInfo exploration = ServerCalls.Ask<ExplorationInfo>(s, d => s.Network.Exploration.Start(explore, d));
                Assert.IsNotNull(exploration, "the exploration: " + s.LastFailure);
                s.Server.BattleAndShopSeed = 1;     // its finds: Fodder
                // The gem cost comes from CommonCalculator with 3600 and 3600 for the exploration
                // work type, so the finish is paid in full.
                var finish = new FinishExplorationRequestInfo { ExplorationId = exploration.InstanceID, GemCost = CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Exploration, 3600, 3600) };
                Assert.IsNotNull(ServerCalls.Ask<ExplorationResultInfo>(s, d => s.Network.Exploration.Finish(finish, d)), "finished: " + s.LastFailure);
                // Item 301 counts 6 after the exploration and 4 after the evolution below, so that
                // evolution spends 2.
                Assert.AreEqual(6, GameServer.Server.MiscItemCount(s.Server.Accounts.Values.Single(), 301));

                var training = ServerCalls.Ask<HeroTrainingInfo>(s, d => s.Network.TrainingRoom.StartTraining(knight.InstanceID, 1, d));
                // The training's length in seconds, from its own start and finish times, is passed
                // as both arguments of the gem cost, so CompleteTraining finishes it at once.
                int seconds = (int)(training.FinishTime - training.StartTime).TotalSeconds;
                Assert.IsTrue(ServerCalls.Do(s, d => s.Network.TrainingRoom.CompleteTraining(knight.InstanceID, CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Training, seconds, seconds), d)));
                Assert.AreEqual(2, knight.CurrentLevel, "its highest");

                var evolved = ServerCalls.Ask<TrainingRoomEvolutionPermitInfo>(s, d => s.Network.TrainingRoom.Evolution(knight.InstanceID, d));
                Assert.AreEqual("Knight2", evolved.Hero.UniqueName);
                Assert.AreEqual(4, GameServer.Server.MiscItemCount(s.Server.Accounts.Values.Single(), 301));
            }
        }

        /// <summary>
        /// Seven of item 301 are given. Reinforcing with 5 gives level 1 with 15 points, and a
        /// second request for 3 is refused because only 2 remain (7 - 5 = 2). Item 1001 is refused
        /// as not a reinforcement material.
        /// </summary>
        [Test]
        public void ReinforceEvolutionAndSkillEnhanceSpendWhatTheSpecsAsk()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                HeroInfo hero = p.Hire("Knight1"), same = p.Hire("Knight1"), mage = p.Hire("Mage1");
                s.Server.GiveMisc(p.Account, 301, 7);
                var reinforce = p.Call<TrainingRoomReinforcePermitInfo>(d => s.Network.TrainingRoom.Reinforce(hero.InstanceID, new Dictionary<int, int> { { 301, 5 } }, r => d(r)));
                Assert.AreEqual(new[] { 1, 15 }, new[] { reinforce.Level, reinforce.Point }, "25 points: 10 for level 1, 15 of 20 for level 2");
                Assert.AreEqual(ServerFailureType.NotEnoughMaterial, p.Refused(d => s.Network.TrainingRoom.Reinforce(hero.InstanceID, new Dictionary<int, int> { { 301, 3 } }, r => d(r))));
                Assert.AreEqual(ServerFailureType.TrainingRoom_NoSuchMaterialForReinforce, p.Refused(d => s.Network.TrainingRoom.Reinforce(hero.InstanceID, new Dictionary<int, int> { { 1001, 1 } }, r => d(r))));

                // At level 1 evolution is refused; at level 2 it turns Knight1 into Knight2 for
                // 1000 gold (20000 to 19000) and uses the 2 items of 301 left, so the returned
                // misc inventory is empty.
                Assert.AreEqual(ServerFailureType.TrainingRoom_Evolution_NotEnoughLevel, p.Refused(d => s.Network.TrainingRoom.Evolution(hero.InstanceID, r => d(r))));
                hero.CurrentLevel = 2;
                var evolved = p.Call<TrainingRoomEvolutionPermitInfo>(d => s.Network.TrainingRoom.Evolution(hero.InstanceID, r => d(r)));
                Assert.AreEqual("Knight2", evolved.Hero.UniqueName);
                Assert.AreEqual(20000 - 1000, p.Info.gold);
                Assert.IsEmpty(evolved.MiscItemInventory);
                // As Knight2 at level 3, a further evolution is refused as past the maximum.
                hero.CurrentLevel = 3;
                Assert.AreEqual(ServerFailureType.TrainingRoom_Evolution_MaxEvolutionLevel, p.Refused(d => s.Network.TrainingRoom.Evolution(hero.InstanceID, r => d(r))));

                // The enhancing material must match the hero, so the mage is refused; the second
                // Knight1 is used up and removed from the inventory, and the skill goes to level
                // 2.
                Assert.AreEqual(ServerFailureType.TrainingRoom_SkillEnhance_NoMatchingHero, p.Refused(d => s.Network.TrainingRoom.SkillEnhance(hero.InstanceID, mage.InstanceID, r => d(r))));
                var skill = p.Call<TrainingRoomSkillEnhancePermitInfo>(d => s.Network.TrainingRoom.SkillEnhance(hero.InstanceID, same.InstanceID, r => d(r)));
                Assert.AreEqual(2, skill.SkillInfo.SkillLevel);
                Assert.AreEqual(new[] { "Slash" }, skill.SkillInfo.ActiveSkillNames);
                Assert.IsFalse(p.Info.HeroInventory.ContainsKey(same.InstanceID.ToString()));
                p.Info.HeroInventory[hero.InstanceID.ToString()].HeroSkill.SkillLevel = 5;     // the data's last level
                // A fresh Knight1 is hired inline as material, so the refusal comes from the skill
                // level alone.
                Assert.AreEqual(ServerFailureType.TrainingRoom_SkillEnhance_NoMoreLevel, p.Refused(d => s.Network.TrainingRoom.SkillEnhance(hero.InstanceID, p.Hire("Knight1").InstanceID, r => d(r))));
            }
        }

        /// <summary>
        /// Heroes are keyed by position, here 1 and 3. Formation 102 is not owned yet, so it is
        /// refused; 101 succeeds. Position 9 is refused as invalid party info, and the unknown hero
        /// id 42 is refused as no hero.
        /// </summary>
        [Test]
        public void PartiesOfOwnedFormationsAndHeroes()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                HeroInfo hero = p.Hire("Knight1"), mage = p.Hire("Mage1");
                var heroes = new Dictionary<int, long> { { 1, hero.InstanceID }, { 3, mage.InstanceID } };
                Assert.AreEqual(ServerFailureType.FormationNotFound, p.Refused(d => s.Network.Party.Add(102, heroes, r => d(r))), "a new account owns only the first level");
                PartyInfo party = p.Call<PartyInfo>(d => s.Network.Party.Add(101, heroes, r => d(r)));
                Assert.AreEqual(heroes, party.HeroList);
                Assert.AreEqual(ServerFailureType.PartyInfoInvalid, p.Refused(d => s.Network.Party.Update(party.InstanceID, 101, new Dictionary<int, long> { { 9, hero.InstanceID } }, r => d(r))));
                Assert.AreEqual(ServerFailureType.NoHero, p.Refused(d => s.Network.Party.Update(party.InstanceID, 101, new Dictionary<int, long> { { 2, 42 } }, r => d(r))));
                p.Call<PartyInfo>(d => s.Network.Party.Update(party.InstanceID, 101, new Dictionary<int, long> { { 2, mage.InstanceID } }, r => d(r)));
                Assert.IsTrue(p.Call(d => s.Network.Party.UpdateRecentFormationOnHonorArena(party.InstanceID, () => d(null))));
                Assert.AreEqual(party.InstanceID, p.Info.RecentlyUsedFormationIDOnHonorArena);

                // Levelling formation 101 returns 3000 and replaces it with 102 in the inventory,
                // and the party's formation follows to 102; levelling 102 is then refused.
                Assert.AreEqual(3000, p.Call<int>(d => s.Network.Formation.LevelupFormation(101, r => d(r))));
                Assert.AreEqual(new[] { 102 }, p.Info.FormationInventory);
                Assert.AreEqual(102, p.Info.PartyInfo[party.InstanceID].FormationSpecIndex);
                Assert.AreEqual(ServerFailureType.InvalidLevel, p.Refused(d => s.Network.Formation.LevelupFormation(102, r => d(r))));

                // Removing the party returns its id and resets the honor-arena recent formation to
                // 0, and the removed party can no longer be set as recent.
                Assert.AreEqual(party.InstanceID, p.Call<long>(d => s.Network.Party.Remove(party.InstanceID, r => d(r))));
                Assert.AreEqual(0, p.Info.RecentlyUsedFormationIDOnHonorArena);
                Assert.AreEqual(ServerFailureType.PartyInfoInvalid, p.Refused(d => s.Network.Party.UpdateRecentFormation(party.InstanceID, () => d(null))));
            }
        }

        /// <summary>
        /// Resting costs 200 gold. A second hero cannot take the busy bed 0, and the resting hero
        /// cannot take bed 1.
        /// </summary>
        [Test]
        public void BedroomRestGivesABuff()
        {
            using (var s = new ServerStandIn())
            {
                var p = new Player(s);
                p.Room("Bedroom_01");
                HeroInfo hero = p.Hire("Knight1"), other = p.Hire("Knight1");
                p.Call<UsingBedInfo>(d => s.Network.BedRoom.UseBed(new UseBedRequestInfo { BedIndex = 0, UsingHeroId = hero.InstanceID }, r => d(r)));
                Assert.AreEqual(20000 - 200, p.Info.gold);
                Assert.AreEqual(ServerFailureType.Bedroom_BusyBed, p.Refused(d => s.Network.BedRoom.UseBed(new UseBedRequestInfo { BedIndex = 0, UsingHeroId = other.InstanceID }, r => d(r))));
                Assert.AreEqual(ServerFailureType.BusyHero, p.Refused(d => s.Network.BedRoom.UseBed(new UseBedRequestInfo { BedIndex = 1, UsingHeroId = hero.InstanceID }, r => d(r))));

                // FinishTime is moved a second into the past so completion succeeds. The buff
                // lasts beyond 59 minutes from now, and while it runs the same hero is refused a
                // bed.
                p.Info.BedInfo[0].FinishTime = UTCDateTime.Now.AddSeconds(-1);
                var buff = p.Call<BedroomBuffInfo>(d => s.Network.BedRoom.CompleteUsingBed(new CompleteUsingBedRequestInfo { BedIndex = 0 }, r => d(r)));
                Assert.AreEqual(hero.InstanceID, buff.UsingHeroId);
                Assert.IsTrue(buff.BuffFinishTime > UTCDateTime.Now.AddMinutes(59));
                Assert.AreEqual(ServerFailureType.Bedroom_AlreadyHasBuff, p.Refused(d => s.Network.BedRoom.UseBed(new UseBedRequestInfo { BedIndex = 0, UsingHeroId = hero.InstanceID }, r => d(r))));

                // After the other hero's rest is cancelled, bed 0 is no longer in use, so
                // completing it is refused.
                p.Call<UsingBedInfo>(d => s.Network.BedRoom.UseBed(new UseBedRequestInfo { BedIndex = 0, UsingHeroId = other.InstanceID }, r => d(r)));
                Assert.IsTrue(p.Call(d => s.Network.BedRoom.CancelUsingBed(new CancelUsingBedRequestInfo { BedIndex = 0 }, () => d(null))));
                Assert.AreEqual(ServerFailureType.Bedroom_NotUsingBed, p.Refused(d => s.Network.BedRoom.CompleteUsingBed(new CompleteUsingBedRequestInfo { BedIndex = 0 }, r => d(r))));
            }
        }
    }
}
