using System.Linq;
using GameServer;
using Inn.Base.Common.Constant;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The cash shop from the main UI's shop menu: gold for gems, gems for real money (unpaid), the hero gacha.</summary>
    [TestFixture]
    public class ShopTest
    {
        // A new user's start, then the shop menu's cash shop on that page (its tab).
        private static ServerAccount OpenCashShopPage(ServerStandIn s, IsolatedGame game, int tab)
        {
            ServerAccount account = NewUser.Start(game, s);
            Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
            Assert.IsTrue(game.Tap("MenuItem_CashShop"));
            Assert.IsTrue(game.Tap("TabList/" + tab));
            return account;
        }

        [Test]
        public void GoldIsBoughtWithGemsAndTooFewGemsAreRefused()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = OpenCashShopPage(s, game, 2);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinCashShop(Clone): ItemNameLabel: 1000 gold", "WinCashShop(Clone): CostLabel: 10" }));

                Assert.IsTrue(game.Tap("GoldTab/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton#1"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Buy 1000 gold?"));
                game.Tap("ConfirmButton");
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: 1,000"));
                Assert.AreEqual((SharedConstants.InitialGoldAmount + 1000, SharedConstants.InitialGemAmount - 10), (account.Info.gold, account.Info.cash));
                game.Tap("OKButton");

                // 60000 gold for 500 gems: the confirm window's cost check refuses it before asking the server.
                game.Tap("GoldTab/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton#2");
                game.Tap("ConfirmButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: You do not have enough gems. Would you like to buy gems?"));
                Assert.AreEqual(SharedConstants.InitialGemAmount - 10, account.Info.cash);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void GemsForRealMoneyEndNotPaidWithNothingGranted()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = OpenCashShopPage(s, game, 1);
                Assert.That(game.Labels(), Has.Member("WinCashShop(Clone): ItemNameLabel: 550 gems, doubled on the first purchase"));

                game.Tap("GemTab/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The purchase was not completed (PaymentDeclined)."));
                Assert.AreEqual(SharedConstants.InitialGemAmount, account.Info.cash);
            }
        }

        [Test]
        public void TheHeroGachaIsFreeOnceThenCostsItsGemsAndTooFewAreRefusedUnsent()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = OpenCashShopPage(s, game, 0);
                // A new user is told the shop's tutorial as it starts: its first summon is free, and ends it.
                game.Tap(Summon);
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Summon a hero for free?"));
                game.Tap("OKButton");

                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpCashShopHeroGachaResult(Clone): TitleLabel: A new hero has come!",
                    "WinPopUpCashShopHeroGachaResult(Clone): LevelLabel: Lv1" }));
                Assert.AreEqual("Knight", account.Info.HeroInventory.Values.Single().UniqueName);
                Assert.IsTrue(account.Info.IsShopTutoCleared);
                game.Tap("ConfirmButton");

                // The next is free only after its interval: it costs its 100 gems, all a new user has, taken on the client too,
                // which then refuses the one after by itself.
                Assert.That(game.Labels(), Has.Member("WinCashShop(Clone): CostLabel: 100"));
                game.Tap(Summon);
                game.Tap("ConfirmButton");
                Assert.AreEqual((2, 0L), (account.Info.HeroInventory.Count, account.Info.cash));
                game.Tap("ConfirmButton");
                game.Tap(Summon);
                game.Tap("ConfirmButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: You do not have enough gems. Would you like to buy gems?"));
                Assert.AreEqual(2, account.Info.HeroInventory.Count);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        private const string Summon = "GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton";
    }
}
