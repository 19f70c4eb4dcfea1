using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using GameServer;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>The heroes' jobs from the main UI, through the example's Host with the server stand-in in-process.</summary>
    [TestFixture]
    public class HeroUiTest
    {
        // A new user's start, then a hero from the shop's free summon (the hero a new user hires first).
        internal static ServerAccount NewUserWithAHero(ServerStandIn s, IsolatedGame game)
        {
            ServerAccount account = NewUser.Start(game, s);
            // Every Tap is asserted true, so a path that fails to resolve stops the test at the
            // step that broke rather than at a later label check.
            Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
            Assert.IsTrue(game.Tap("MenuItem_CashShop"));
            Assert.IsTrue(game.Tap("TabList/0"));
            // This is the first product of tab 0's list. As in NewUserWithSummonedHeroes, the
            // first purchase is answered with OKButton.
            Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
            Assert.IsTrue(game.Tap("OKButton"));
            // There is exactly one hero, the draw's, because a new user starts with none.
            Assert.AreEqual(1, account.Info.HeroInventory.Count);
            return account;
        }

        // A new user's start, then heroes of the shop's summons, the first free, the next for gems (the server's draws seeded so
        // that each lands on the Paladin (Grade5), or on the Knight); the shop closed. The gems of a third and later come by mail.
        internal static ServerAccount NewUserWithSummonedHeroes(ServerStandIn s, IsolatedGame game, int count, string uniqueName = "Paladin_01")
        {
            // Up to two summons need no extra gems. Each summon past the second gets 100 mailed
            // gems: a count of 3 mails 100, and a count of 4 mails 200.
            ServerAccount account = NewUser.Start(game, s);
            if (count > 2)
            {
                s.Server.SendMail(account, GameServer.Server.AttendRewardMail, null, MailActionTypes.IssueMoney, new IssueMoneyResult { MoneyType = MoneyTypes.Gem, Count = 100 * (count - 2) }, null);
                // The mail is received and the mailbox closed before the shop opens, so the gems
                // are in the account when the purchases ask for them.
                Assert.IsTrue(game.Tap("MailButton"));
                Assert.IsTrue(game.Tap("ReceiveAllButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("WinMailBox(Clone)/CloseButton"));
            }
            Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
            Assert.IsTrue(game.Tap("MenuItem_CashShop"));
            Assert.IsTrue(game.Tap("TabList/0"));
            for (int i = 0; i < count; ++i)
            {
                // The seed is set again before every draw, not once, so each draw starts from the
                // same seed. "Paladin_01" uses seed 0, and any other name uses seed 1, whose draw
                // gives the Knight. The final check therefore holds only for the name that seed 1
                // yields.
                s.Server.BattleAndShopSeed = uniqueName == "Paladin_01" ? 0 : 1;
                Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
                // The first purchase in the loop is the free one and is answered with OKButton.
                // Later purchases are answered with ConfirmButton, and every round ends with
                // another ConfirmButton tap.
                Assert.IsTrue(game.Tap(i == 0 ? "OKButton" : "ConfirmButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
            }
            // Closing the shop leaves the caller on the main UI, where the tests' next taps begin.
            Assert.IsTrue(game.Tap("TabController/CloseButton"));
            // The list is compared in order with count copies of uniqueName. For example, count 3
            // with "Knight" expects Knight, Knight, Knight.
            Assert.That(account.Info.HeroInventory.Values.Select(h => h.UniqueName), Is.EqualTo(Enumerable.Repeat(uniqueName, count)));
            return account;
        }

        [Test]
        public void TheHeroListOpensAHerosDetailWithItsLevelAndStats()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUserWithAHero(s, game);
                Assert.IsTrue(game.Tap("MenuCategory_Management"));
                // Each label reads as the window's name, then the label's name and text. The
                // management window shows an inventory of 1 hero out of 30 slots.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "LevelLabel: Lv1", "InvenSize: 1", "InvenSizeMax: 30" }.Select(l => "WinHeroManagement(Clone): " + l)));
                Assert.IsTrue(game.Tap("AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)#1"));     // the first row's (the inventory's empty rows follow)
                // The hero is at level 1 of a maximum of 10, with 0 of 100 experience toward level
                // 2. Stats come as index/value pairs, such as "0: Battle power" with "0: 46".
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Knight", "LevelLabel: Lv.1/10", "ExpValueLabel: 0/100",
                    "0: Battle power", "0: 46", "1: Attack", "1: 20", "4: HP", "4: 300" }.Select(l => "WinPopUpHeroDetail(Clone): " + l)));
                Assert.IsTrue(game.Tap("WinPopUpHeroDetail(Clone)/CloseButton"));
                // The hero's name label is gone, which shows the detail window was really closed.
                Assert.That(game.Labels(), Has.No.Member("WinPopUpHeroDetail(Clone): HeroNameLabel: Knight"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void AHeroRestsInABedIsWokenThenRestsAgainAndIsFinishedForGemsWithTheBedroomBuff()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                // Gold is read after the hero is hired, so the rest costs below are measured from
                // this amount alone.
                long gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Bedroom"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "TitleLabel: Class 1 Bedroom", "BedName: Bed 2" }.Select(l => "WinBedroom(Clone): " + l)));
                // The loop runs twice: the first rest is started and then woken, and the second is
                // started and kept for the gem finish.
                for (int rest = 0; rest < 2; ++rest)
                {
                    Assert.IsTrue(game.Tap("AREA/item(Clone)/StartGroup/UseButton#1"));
                    Assert.That(game.Labels(), Has.Member("WinPopUpSelectBedroomUser(Clone): BedroomEffectDescLabel: Max HP +10% while rested."));
                    Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                    Assert.IsTrue(game.Tap("ConfirmButton"));
                    Assert.That(game.Labels(), Has.Member("WinBedroom(Clone): BedroomDesc: Sleeping"));
                    // Each rest costs 200 gold, and waking refunds none. After the first pass gold
                    // is the snapshot minus 200, and after the second it is the snapshot minus
                    // 400.
                    Assert.AreEqual(gold - 200 * (rest + 1), account.Info.gold);
                    if (rest == 0)
                    {
                        // The hero is woken only on the first pass, which leaves the bed free for
                        // the second rest.
                        Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/CancelButton#1"));
                        Assert.IsTrue(game.Tap("OKButton"));
                        Assert.IsEmpty(account.Info.BedInfo, "woken, the gold not given back");
                    }
                }
                // Only the second rest is still running; it is finished at once and the payment is
                // confirmed.
                Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/ImmediatelyCompleteButton#1"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // The result window and the account both show the finished rest's buff, and the
                // account holds exactly one bedroom buff.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.1 Knight", "BuffDurationDesc: Lasts 60 minutes" }.Select(l => "WinPopUpUsingBedResult(Clone): " + l)));
                Assert.AreEqual(1, account.Info.BedroomBuffs.Count);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void AHeroTrainsIsCalledOffThenTrainsAgainAndIsFinishedForGemsGainingALevel()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                // Gold is taken as a snapshot, so the training costs are measured from after the
                // hire.
                long gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                // Tab 3 holds the training list whose TrainButton starts a session.
                Assert.IsTrue(game.Tap("TabList/3"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "MainTitleLabel: Class 1 Training Room", "TrainingItemName: Scarecrow 2" }.Select(l => "WinTrainingRoom(Clone): " + l)));
                for (int training = 0; training < 2; ++training)
                {
                    Assert.IsTrue(game.Tap("AREA/item(Clone)/StartGroup/TrainButton#1"));
                    Assert.That(game.Labels(), Has.Member("WinPopUpSelectTrainingHero(Clone): TrainingDesc: The hero gains 150 exp."));
                    Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                    Assert.IsTrue(game.Tap("ConfirmButton"));
                    Assert.That(game.Labels(), Has.Member("WinTrainingRoom(Clone): TrainingDesc: Training"));
                    // Each training costs 100 gold, and calling it off refunds none: the snapshot
                    // minus 100 after the first pass, minus 200 after the second.
                    Assert.AreEqual(gold - 100 * (training + 1), account.Info.gold);
                    if (training == 0)
                    {
                        // Training is called off only on the first pass, so the room is free for
                        // the second session.
                        Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/CancelButton#1"));
                        Assert.IsTrue(game.Tap("OKButton"));
                        Assert.IsEmpty(account.Info.TrainingRoomInfo, "called off, the gold not given back");
                    }
                }
                Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/ImmediatelyCompleteButton#1"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.2 Knight", "ExpResultValueLabel: +150" }.Select(l => "WinPopUpTrainingResult(Clone): " + l)));
                // The hero starts at level 1 needing 100 experience. 150 experience takes it to
                // level 2 with 50 left over, which the detail window below shows as 50/200.
                Assert.AreEqual(2, account.Info.HeroInventory.Values.Single().CurrentLevel);

                // its level against its highest, and the experience towards the next
                Assert.IsTrue(game.Tap("MenuCategory_Management"));
                Assert.IsTrue(game.Tap("AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)#1"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "LevelLabel: Lv.2/10", "ExpValueLabel: 50/200" }.Select(l => "WinPopUpHeroDetail(Clone): " + l)));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TrainingEvolutionAndSkillEnhanceAreRefusedWithTooLittleGoldAndReinforcingWithoutMaterials()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // The setup callback runs before play starts. It hires a Knight, a Knight1 raised
                // to level 2 and another Knight1, then sets gold to 50. That is less than
                // training's 100, skill enhancement's 500 and evolution's 1000, so every paid job
                // below is refused.
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => { s.Server.HireHero(a, "Knight"); s.Server.HireHero(a, "Knight1").CurrentLevel = 2; s.Server.HireHero(a, "Knight1"); a.Info.gold = 50; });
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/3"));
                Assert.IsTrue(game.Tap("AREA/item(Clone)/StartGroup/TrainButton#1"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // The refusal must leave no training running and the 50 gold untouched.
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: You do not have enough gold."));
                Assert.IsEmpty(account.Info.TrainingRoomInfo);
                Assert.AreEqual(50, account.Info.gold);

                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.Tap("CloseButton"));
                // Tab 0 is the reinforce tab. Nothing in this setup gives reinforce materials, so
                // confirming there can only be refused.
                Assert.IsTrue(game.Tap("TabList/0"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.That(game.Labels(), Has.Member("WinTrainingRoom(Clone): NextReinforceLevelLabel: +1"));
                Assert.IsTrue(game.Tap("ReinforceTab/ConfirmButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Choose the materials to reinforce with."));
                // No hero gained a reinforce level from the refused confirm.
                Assert.IsTrue(account.Info.HeroInventory.Values.All(h => h.ReinfoceLevel == 0));

                // Knight1 at its highest level evolves into Knight2 for 1000 gold.
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.Tap("CloseButton"));
                Assert.IsTrue(game.Tap("TabList/1"));
                // This is the first hero of the evolution tab's candidate list.
                Assert.IsTrue(game.Tap("EvolutionTab/CandidateHeroList/ListScroll/ListContents/AREA/item(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("EvolutionTab/ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: You do not have enough gold."));
                // The Knight1 is still there, so no hero was evolved.
                Assert.IsTrue(account.Info.HeroInventory.Values.Any(h => h.UniqueName == "Knight1"));

                // A Knight1's skill enhanced with the other Knight1 for 500 gold.
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.Tap("TabList/2"));
                // The skill enhance tab's first candidate is the hero to enhance, and the tap on
                // the hero list below picks the hero to use up.
                Assert.IsTrue(game.Tap("SkillEnhanceTab/CandidateHeroList/ListScroll/ListContents/AREA/item(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("SkillEnhanceTab/ConfirmButton"));
                Assert.IsTrue(game.Tap("HeroController/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: You do not have enough gold."));
                // All three hired heroes remain, so the refused enhancement consumed none of them.
                Assert.AreEqual(3, account.Info.HeroInventory.Count);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void AHeroIsReinforcedWithTwoFodders()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                HeroInfo knight = null;
                // The hired HeroInfo is kept from the callback so its reinforce level can be read
                // directly at the end. Two of item 301 are given for the two UseButton taps below.
                DungeonTest.StartAsPlayer(s, game, a => { knight = s.Server.HireHero(a, "Knight"); s.Server.GiveMisc(a, 301, 2); });
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/0"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ReinforceTab/ConfirmButton"));
                // Each UseButton tap adds one unit of the first material, so both given units are
                // used.
                Assert.IsTrue(game.Tap("MaterialControllers/0/UseButton"));
                Assert.IsTrue(game.Tap("MaterialControllers/0/UseButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // the hero eats the cake at the training room's table, then the result
                DungeonTest.WaitForLabel(game, "WinPopUpReinforceResult(Clone): OldLevelLabel: Lv.0");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.1 Knight +1", "OldLevelLabel: Lv.0", "NewLevelLabel: [3fa9f5]Lv.1[-]",
                    "4: (+30)" }.Select(l => "WinPopUpReinforceResult(Clone): " + l)));
                // The HeroInfo object captured at hire now carries the new reinforce level, so the
                // server updated that object in place.
                Assert.AreEqual(1, knight.ReinfoceLevel);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The actor of that hit box (a type of the game's own context).
        private static dynamic ActorOf(dynamic hitBox)
        {
            // The hit box comes from the game's own AssemblyLoadContext. HeroActor is therefore
            // fetched from the "Program" assembly loaded in that context, because a type of the
            // same name from the test's context is a different type that GetComponentInParent
            // would not match.
            var program = AssemblyLoadContext.GetLoadContext(((object)hitBox).GetType().Assembly).LoadFromAssemblyName(new AssemblyName("Program"));
            // The call is made on the dynamic Unity component and gives null when neither the hit
            // box nor any of its parents carries a HeroActor.
            return hitBox.GetComponentInParent(program.GetType("HeroActor"));
        }

        // The actor of that hit box is in a level (its ContainingLevel).
        private static bool StandsInALevel(dynamic hitBox)
        {
            // Find gives null while no hit box exists yet, so the wait loops keep waiting instead
            // of failing.
            if (hitBox == null)
                return false;
            dynamic actor = ActorOf(hitBox);
            // An actor not found yet, or one with no ContainingLevel yet, both count as not
            // standing in a level.
            return actor != null && actor.ContainingLevel != null;
        }

        /// <summary>
        /// The inn's hero check (InnHeroCountManager, every 7 s) at the skill enhancement's worst moment: in its first frame and
        /// in every frame until the fusion has made its heroes' actors again (FusionControl.HeroLoadingDone). The check spawns a
        /// hired hero that has no actor and is not in the inn's queue: a fusing hero so would get a second actor and the event
        /// would wait on it.
        /// </summary>
        public class TheInnsHeroCheckWhileTheFusionMakesItsHeroes : MonoBehaviour
        {
            /// <summary>
            /// Checks counts the frames in which the inn's check was forced. The test reads it back
            /// to prove the check ran during the enhancement.
            /// </summary>
            public int Checks;

            /// <summary>
            /// Unity calls Update once a frame for as long as the component stays attached.
            /// </summary>
            private void Update()
            {
                // && binds before ||, so the method returns while the skill enhance popup
                // (WinPopUp2C1) is absent, or once it has checked at least once and loading is
                // done. Because of the Checks > 0 guard, the first frame with the popup always
                // runs a check, even if HeroLoadingDone is still true from earlier.
                if (FindObjectOfType<WinPopUp2C1>() == null || Checks > 0 && GameInstance.Instance.FusionControl.HeroLoadingDone)
                    return;
                ++Checks;
                // The callback is invoked directly, so the inn's check runs in this frame instead
                // of at its 7 s interval.
                GameInstance.Instance.InnHeroCountManager.InGameTimeEventCallBack();
            }
        }

        [Test]
        public void AHeroAtItsHighestLevelEvolves()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                HeroInfo knight = null;
                // The setup gives 1500 gold, so after evolution's 1000 the final check expects 500
                // left.
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => { knight = s.Server.HireHero(a, "Knight1"); knight.CurrentLevel = 2; s.Server.GiveMisc(a, 301, 2); a.Info.gold = 1500; });
                // Knight1 at its highest level evolves into Knight2 for two fodders and 1000 gold, once the inn has let it in (an
                // evolution begun while the inn still spawns the hero leaves the evolving actor outside the training room): its
                // actor stands in a level
                for (int i = 0; i < 240 && !StandsInALevel(game.Find("PickingHitBox")); ++i)
                    game.Wait(10);
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/1"));
                Assert.IsTrue(game.Tap("EvolutionTab/CandidateHeroList/ListScroll/ListContents/AREA/item(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("EvolutionTab/ConfirmButton"));
                // the hero comes in by the training room's door and evolves, then the result
                DungeonTest.WaitForLabel(game, "WinPopUpEvolutionResult(Clone): OldLevelLabel: Lv.2", 40);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.2 Knight Captain", "OldLevelLabel: Lv.2", "NewLevelLabel: [3fa9f5]Lv.3[-]",
                    "SkinOrSkillLabel: A new look!" }.Select(l => "WinPopUpEvolutionResult(Clone): " + l)));
                // The captured HeroInfo now carries Knight2's name, so evolution changed the
                // hero's record in place rather than adding a new one.
                Assert.AreEqual("Knight2", knight.UniqueName);
                // 1500 minus the 1000 for evolution leaves 500.
                Assert.AreEqual(500, account.Info.gold);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A new player's Knights, the free summon's, the next for gems and a third (its gems given): one's skill is enhanced
        // with the second, then with the third to level 3.
        [Test]
        public void AHerosSkillIsEnhancedWithAHeroOfItsLine()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // A count of 3 with "Knight" mails 100 gems for the third summon and sets seed 1
                // before each draw, so all three heroes are Knights.
                ServerAccount account = NewUserWithSummonedHeroes(s, game, 3, "Knight");
                long gold = account.Info.gold;
                // the actors stand in a level (as for the evolution)
                for (int i = 0; i < 240 && !new[] { 1, 2, 3 }.All(n => StandsInALevel(game.Find("PickingHitBox#" + n))); ++i)
                    game.Wait(10);
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/2"));
                Assert.IsTrue(game.Tap("SkillEnhanceTab/CandidateHeroList/ListScroll/ListContents/AREA/item(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("SkillEnhanceTab/ConfirmButton"));
                Assert.IsTrue(game.Tap("HeroController/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)"));
                // The checker is attached just before the confirm, so its first Update can run in
                // the enhancement's first frame.
                game.AddComponent(typeof(TheInnsHeroCheckWhileTheFusionMakesItsHeroes).FullName);
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // both heroes come to the training room's fusion spot, one is consumed, then the result
                DungeonTest.WaitForLabel(game, "WinPopUpSkillEnhanceResult(Clone): HeroNameLabel: Lv.1 Knight", 120);
                // The checker is found by full type name on the game's side, and its Checks is
                // read through dynamic GetComponent by the short type name.
                dynamic check = game.Find(typeof(TheInnsHeroCheckWhileTheFusionMakesItsHeroes).FullName);
                Assert.That((int)check.GetComponent(typeof(TheInnsHeroCheckWhileTheFusionMakesItsHeroes).Name).Checks, Is.GreaterThan(0), "the inn's check ran as the enhancement began");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.1 Knight", "0: Lv.1", "0: 2" }.Select(l => "WinPopUpSkillEnhanceResult(Clone): " + l)));
                // Three Knights become two: the enhanced one at skill level 2 and one still at 1.
                Assert.That(account.Info.HeroInventory.Values.Select(h => h.HeroSkill.SkillLevel), Is.EquivalentTo(new[] { 2, 1 }), "the second one consumed");
                // Reaching skill level 2 cost 500 gold.
                Assert.AreEqual(gold - 500, account.Info.gold);

                // the window again, with level 3's cost
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // The next level costs 1,000 gold, so the two enhancements cost 1,500 together, as
                // checked below.
                Assert.That(game.Labels(), Has.Member("WinPopUpSkillEnhance(Clone): AmountLabel: 1,000"));
                Assert.IsTrue(game.Tap("HeroController/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                DungeonTest.WaitForLabel(game, "WinPopUpSkillEnhanceResult(Clone): 0: 3", 120);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "0: Lv.2", "0: 3" }.Select(l => "WinPopUpSkillEnhanceResult(Clone): " + l)));
                // Only the enhanced Knight remains, now at skill level 3.
                Assert.AreEqual(3, account.Info.HeroInventory.Values.Single().HeroSkill.SkillLevel, "the others consumed");
                // The total spent is 500 + 1000 = 1500.
                Assert.AreEqual(gold - 1500, account.Info.gold);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The world map's first stage, its party selection and the party's modification.
        internal static void OpenThePartyModification(IsolatedGame game)
        {
            // The map is dragged before Flag1 is tapped. The exploration test drags by the
            // opposite amount to come back.
            Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));
            Assert.IsTrue(game.Tap("Flag1"));
            Assert.IsTrue(game.Tap("EnterButton"));
            Assert.IsTrue(game.Tap("PartySettingButton"));
            // The modification window is open when its formation label reads "Lv.1 Line".
            Assert.That(game.Labels(), Has.Member("WinPopUpPartyModification(Clone): FormationNameLabel: Lv.1 Line"));
        }

        // A new user's two heroes (the free summon's Knight, then for gems the Paladin: a party takes no two of one name): the
        // party made of the first at the stage's party selection takes the second, then loses both and is removed.
        [Test]
        public void APartyTakesASecondHeroThenLosesBothAndIsRemoved()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // NewUserWithAHero ends with the shop still open, so the next taps buy straight
                // from the same list.
                ServerAccount account = NewUserWithAHero(s, game);
                s.Server.BattleAndShopSeed = 0;     // the next draw lands on the Paladin
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // The account now has two heroes: the Knight from the free summon and the Paladin
                // from this draw.
                Assert.AreEqual(2, account.Info.HeroInventory.Count);
                OpenThePartyModification(game);
                // The first hero is picked and saved with RightButton, which makes the party. The
                // window is then reopened to add the second hero.
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.IsTrue(game.Tap("PartySettingButton"));
                Assert.IsTrue(game.Tap("Icons/1/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.AreEqual(2, account.Info.PartyInfo.Values.Single().HeroList.Count, "the second hero saved in the party");

                // Tapping both chosen icons again removes both heroes. Saving an empty party
                // deletes the party entry itself, so PartyInfo becomes empty instead of holding a
                // party with no heroes.
                Assert.IsTrue(game.Tap("PartySettingButton"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("Icons/1/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.IsEmpty(account.Info.PartyInfo);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A new player's Paladin goes exploring once the first two main quests open the map, and is called back at once for
        // gems: the Fodder the party brings back reinforces it.
        [Test]
        public void APaladinIsReinforcedWithTheFodderOfItsExploration()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // A count of 1 keeps the default "Paladin_01", so seed 0 yields a single Paladin
                // from the free summon.
                ServerAccount account = NewUserWithSummonedHeroes(s, game, 1);
                HeroInfo paladin = account.Info.HeroInventory.Values.Single();
                QuestUiTest.TheFirstTwoMainQuestsOpenTheExploration(game, account);
                Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0));
                Assert.IsTrue(game.Tap("SpotButton"));
                Assert.IsTrue(game.Tap("PartyModifyButton"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("EnterButton"));
                s.Server.BattleAndShopSeed = 1;     // its finds: Fodder
                Assert.IsTrue(game.Tap("ImmediatelyCompleteButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("CancelButton"), "not exploring again");
                // There are 6 units of item 301 after the exploration. The four used below leave
                // 2.
                Assert.AreEqual(6, GameServer.Server.MiscItemCount(account, 301), "the exploration's Fodder");
                // This drag reverses the +400 drag above, returning the map to where the inn menu
                // is used.
                Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));

                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/0"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ReinforceTab/ConfirmButton"));
                for (int fodder = 0; fodder < 4; ++fodder)     // 20 points, a Grade5 hero's first level
                    Assert.IsTrue(game.Tap("MaterialControllers/0/UseButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                DungeonTest.WaitForLabel(game, "WinPopUpReinforceResult(Clone): OldLevelLabel: Lv.0");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.1 Paladin +1", "NewLevelLabel: [3fa9f5]Lv.1[-]" }.Select(l => "WinPopUpReinforceResult(Clone): " + l)));
                // The Paladin's reinforce level rises from 0 to 1, as the result window showed.
                Assert.AreEqual(1, paladin.ReinfoceLevel);
                // Using four of the six units leaves 2.
                Assert.AreEqual(2, GameServer.Server.MiscItemCount(account, 301));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A new player's two Paladins, the free summon's and the next for gems: one's skill is enhanced with the other,
        // picked after the notification that none was (closed, it refreshes the window).
        [Test]
        public void APaladinsSkillIsEnhancedWithTheSecondPaladinDrawn()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // A count of 2 needs no mailed gems. The free summon and the gem summon both run
                // with seed 0, so both heroes are Paladins.
                ServerAccount account = NewUserWithSummonedHeroes(s, game, 2);
                long gold = account.Info.gold;
                // The loop waits until both Paladins' actors stand in a level, with at most 240
                // rounds of Wait(10).
                for (int i = 0; i < 240 && !(StandsInALevel(game.Find("PickingHitBox#1")) && StandsInALevel(game.Find("PickingHitBox#2"))); ++i)
                    game.Wait(10);
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/2"));
                Assert.IsTrue(game.Tap("SkillEnhanceTab/CandidateHeroList/ListScroll/ListContents/AREA/item(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("SkillEnhanceTab/ConfirmButton"));
                // Confirming before any hero is picked from the list brings up the notification.
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Choose the heroes of the party first."));
                // Closing the notification refreshes the window, so the hero list can then be
                // picked from and confirmed.
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.Tap("HeroController/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.No.Member("WinSimpleNotification(Clone): MessageLabel: Choose the heroes of the party first."), "the hero picked");
                // WaitForLabel is given a bound of 120 because both heroes must reach the fusion
                // spot before the result shows.
                DungeonTest.WaitForLabel(game, "WinPopUpSkillEnhanceResult(Clone): HeroNameLabel: Lv.1 Paladin", 120);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.1 Paladin", "0: 2" }.Select(l => "WinPopUpSkillEnhanceResult(Clone): " + l)));
                Assert.AreEqual(2, account.Info.HeroInventory.Values.Single().HeroSkill.SkillLevel, "the other one consumed");
                // The Paladin's enhancement to skill level 2 cost 1000 gold, where a Knight's cost
                // 500.
                Assert.AreEqual(gold - 1000, account.Info.gold);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}
