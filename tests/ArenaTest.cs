using System.Linq;
using GameServer;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>Area O from the start: the honor shop (the shop menu's honor shop item).</summary>
    [TestFixture]
    public class ArenaTest
    {
        [Test]
        public void TheHonorShopSellsAHeroForHonorPointsAndRefusesWhatCostsMoreThanTheRest()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => a.Info.mileage = 120);
                game.Tap("MenuCategory_CashShop");
                Assert.IsTrue(game.Tap("MenuItem_HonorShop"));
                // a new account's list is drawn when the shop first opens: the collectable hero and the rune
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinHonorShop(Clone): Title: Honor Shop", "WinHonorShop(Clone): NameLabel: Knight",
                    "WinHonorShop(Clone): CostLabel: 100", "WinHonorShop(Clone): NameLabel: Rune of Might", "WinHonorShop(Clone): CostLabel: 50" }));

                Assert.IsTrue(game.Tap("PurchaseButton#1"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseMileage(Clone): MessageLabel: Hire Knight?"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpHonorShopResult(Clone): DecoLabel: A new hero has come!"));
                Assert.AreEqual(20, account.Info.mileage);
                Assert.AreEqual(1, account.Info.HeroInventory.Values.Count(h => h.UniqueName == "Knight"));
                Assert.IsTrue(account.Info.HonorShopInfo.IsHeroPurchased["Knight"]);
                game.Tap("ConfirmButton");

                // 50 honor points for the rune, 20 left: the cost check stops it before any request
                Assert.IsTrue(game.Tap("PurchaseButton"), "the rune's (the hero bought, its button is gone)");
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseMileage(Clone): MessageLabel: Buy Rune of Might?"), "still asking");
                Assert.AreEqual(20, account.Info.mileage);
                Assert.IsFalse(account.Info.HonorShopInfo.IsRunePurchased[4001]);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheHonorShopsListIsDrawnAgainSoonerForGems()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => a.Info.cash = 100);
                game.Tap("MenuCategory_CashShop");
                game.Tap("MenuItem_HonorShop");
                var nextRefresh = account.Info.HonorShopInfo.NextRefreshTime;
                Assert.AreEqual(100, account.Info.cash, "the first list is free");

                Assert.IsTrue(game.Tap("RefreshButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): AmountLabel: 60"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.AreEqual(40, account.Info.cash);
                Assert.IsTrue(account.Info.HonorShopInfo.NextRefreshTime > nextRefresh, "the next free list a day from now");
                Assert.That(game.Labels(), Has.Member("WinHonorShop(Clone): NameLabel: Knight"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}
