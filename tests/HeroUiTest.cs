using System.Linq;
using GameServer;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The heroes' jobs from the main UI, through the example's Host with the server stand-in in-process.</summary>
    [TestFixture]
    public class HeroUiTest
    {
        // A new user's start, then a hero from the shop's free summon (the hero a new user hires first).
        private static ServerAccount NewUserWithAHero(ServerStandIn s, IsolatedGame game)
        {
            ServerAccount account = NewUser.Start(game, s);
            Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
            Assert.IsTrue(game.Tap("MenuItem_CashShop"));
            Assert.IsTrue(game.Tap("TabList/0"));
            Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
            Assert.IsTrue(game.Tap("OkButton"));
            Assert.AreEqual(1, account.Info.HeroInventory.Count);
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
                Assert.That(game.Labels(), Has.Member("WinHeroManagement(Clone): LevelLabel: Lv1"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Knight", "LevelLabel: Lv.1/10", "ExpValueLabel: 0/100",
                    "1: Attack", "1: 20", "4: HP", "4: 300" }.Select(l => "WinPopUpHeroDetail(Clone): " + l)));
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
                long gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Bedroom"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "TitleLabel: Class 1 Bedroom", "BedName: Bed 2" }.Select(l => "WinBedroom(Clone): " + l)));
                for (int rest = 0; rest < 2; ++rest)
                {
                    Assert.IsTrue(game.Tap("AREA/item(Clone)/StartGroup/UseButton#1"));
                    Assert.That(game.Labels(), Has.Member("WinPopUpSelectBedroomUser(Clone): BedroomEffectDescLabel: Max HP +10% while rested."));
                    Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                    Assert.IsTrue(game.Tap("ConfirmButton"));
                    Assert.That(game.Labels(), Has.Member("WinBedroom(Clone): BedroomDesc: Sleeping"));
                    Assert.AreEqual(gold - 200 * (rest + 1), account.Info.gold);
                    if (rest == 0)
                    {
                        Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/CancelButton#1"));
                        Assert.IsTrue(game.Tap("OkButton"));
                        Assert.IsEmpty(account.Info.BedInfo, "woken, the gold not given back");
                    }
                }
                Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/ImmediatelyCompleteButton#1"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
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
                long gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/3"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "MainTitleLabel: Class 1 Training Room", "TrainingItemName: Scarecrow 2" }.Select(l => "WinTrainingRoom(Clone): " + l)));
                for (int training = 0; training < 2; ++training)
                {
                    Assert.IsTrue(game.Tap("AREA/item(Clone)/StartGroup/TrainButton#1"));
                    Assert.That(game.Labels(), Has.Member("WinPopUpSelectTrainingHero(Clone): TrainingDesc: The hero gains 150 exp."));
                    Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                    Assert.IsTrue(game.Tap("ConfirmButton"));
                    Assert.That(game.Labels(), Has.Member("WinTrainingRoom(Clone): TrainingDesc: Training"));
                    Assert.AreEqual(gold - 100 * (training + 1), account.Info.gold);
                    if (training == 0)
                    {
                        Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/CancelButton#1"));
                        Assert.IsTrue(game.Tap("OkButton"));
                        Assert.IsEmpty(account.Info.TrainingRoomInfo, "called off, the gold not given back");
                    }
                }
                Assert.IsTrue(game.Tap("AREA/item(Clone)/InProgressButtonGroup/ImmediatelyCompleteButton#1"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "HeroNameLabel: Lv.2 Knight", "ExpResultValueLabel: +150" }.Select(l => "WinPopUpTrainingResult(Clone): " + l)));
                Assert.AreEqual(2, account.Info.HeroInventory.Values.Single().CurrentLevel);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TrainingIsRefusedWithTooLittleGold()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => { s.Server.HireHero(a, "Knight"); a.Info.gold = 50; });
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/3"));
                Assert.IsTrue(game.Tap("AREA/item(Clone)/StartGroup/TrainButton#1"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: You do not have enough gold."));
                Assert.IsEmpty(account.Info.TrainingRoomInfo);
                Assert.AreEqual(50, account.Info.gold);
            }
        }
    }
}
