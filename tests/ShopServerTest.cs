using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using UnityEngine.Purchasing;
using static Program.Tests.ServerCalls;

namespace Program.Tests
{
    [TestFixture]
    public class ShopServerTest
    {
        [Test]
        public void CashShopSellsGoldAndHeroGachaForGemsAndRefusesTooFew()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Shopper");
                // The cost list is indexed by product index; product 1 is priced at 10 gems.
                var costs = Ask<ProductCostInfo>(s, done => s.Network.CashShop.GetAllProductCost(done)).ProductCostList;
                Assert.AreEqual(new KeyValuePair<CostType, int>(CostType.Gem, 10), costs[1]);

                // 110 gems covers exactly the 10 for the gold pack and the 100 for the gacha, so
                // the balance is expected to reach 0.
                info.cash = 110;
                long gold = info.gold;
                var bought = Ask<BoughtCashShopProductInfo>(s, done => s.Network.CashShop.BuyProduct(
                    new BuyCashShopProductRequestInfo { ProductIndex = 1, PurchaseCostType = CostType.Gem, CostAmount = 10 }, done));
                Assert.AreEqual(1000, bought.ReceivedAmount);
                Assert.AreEqual(gold + 1000, info.gold);
                var gacha = new BuyCashShopProductRequestInfo { ProductIndex = 2, PurchaseCostType = CostType.Gem, CostAmount = 100 };
                bought = Ask<BoughtCashShopProductInfo>(s, done => s.Network.CashShop.BuyProduct(gacha, done));
                // The Knight is expected because ServerStandIn fixes BattleAndShopSeed at 1.
                Assert.AreEqual("Knight", bought.NewHeroFromGacha[0].UniqueName);
                Assert.IsTrue(info.HeroInventory.ContainsKey(bought.NewHeroFromGacha[0].InstanceID.ToString()));
                Assert.AreEqual(0, info.cash);

                // With 0 gems left, the same gacha request is refused; Ask returns default and the
                // reason stays in s.LastFailure.
                Ask<BoughtCashShopProductInfo>(s, done => s.Network.CashShop.BuyProduct(gacha, done));
                Assert.AreEqual(ServerFailureType.NotEnoughGem, s.LastFailure);
                // Product 3, the same index the gem_pack_1 SKU has in the purchase test below, is
                // refused with CashShop_NotProperApiForCashProduct when sent through BuyProduct.
                Ask<BoughtCashShopProductInfo>(s, done => s.Network.CashShop.BuyProduct(new BuyCashShopProductRequestInfo { ProductIndex = 3, PurchaseCostType = CostType.Gem }, done));
                Assert.AreEqual(ServerFailureType.CashShop_NotProperApiForCashProduct, s.LastFailure);
            }
        }

        [Test]
        public void HeroGachaIsFreeOnceInItsInterval()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Shopper");
                // With the shop tutorial marked cleared, the first free purchase of product 2 is
                // granted and reports spec index 2. A second one at once is refused with
                // CannotFreePurchase.
                info.IsShopTutoCleared = true;
                var free = new BuyCashShopProductRequestInfo { ProductIndex = 2, PurchaseCostType = CostType.FreePurchase };
                Assert.AreEqual(2, Ask<BoughtCashShopProductInfo>(s, done => s.Network.CashShop.BuyProduct(free, done)).UsedFreePurchase.CashShopSpecIndex);
                Ask<BoughtCashShopProductInfo>(s, done => s.Network.CashShop.BuyProduct(free, done));
                Assert.AreEqual(ServerFailureType.CannotFreePurchase, s.LastFailure);
            }
        }

        /// <summary>
        /// Captures what Unity IAP reports: the controller once initialized, the product handed to
        /// ProcessPurchase, and whether a purchase failed. ProcessPurchase answers Pending, so the
        /// store does not treat the purchase as finished.
        /// </summary>
        private class Listener : IStoreListener
        {
            public IStoreController Store;
            public Product Paid;
            public bool Failed;
            public void OnInitialized(IStoreController controller, IExtensionProvider extensions) { Store = controller; }
            public void OnInitializeFailed(InitializationFailureReason error) { }
            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) { Paid = e.purchasedProduct; return PurchaseProcessingResult.Pending; }
            public void OnPurchaseFailed(Product i, PurchaseFailureReason p) { Failed = true; }
        }

        // The receipt's order and token, read as the game's Purchaser reads them.
        private static IAPRequestInfo Receipt(Product product)
        {
            // The receipt is JSON whose Payload is a JSON string, whose json field is a further
            // JSON string; three parses reach orderId and purchaseToken.
            JObject json = JObject.Parse((string)JObject.Parse((string)JObject.Parse(product.receipt)["Payload"])["json"]);
            return new IAPRequestInfo { ProductId = product.definition.id, OrderId = (string)json["orderId"], PurchaseToken = (string)json["purchaseToken"], PlatformType = PlatformTypes.GooglePlayStore };
        }

        [Test]
        public void RealMoneyGemsAreGrantedOnceAndOnlyForAReceiptThePaidStoreIssued()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Shopper");
                var sku = Ask<IAPSKUInfo>(s, done => s.Network.InAppPurchase.GetAllSKUs(done));
                Assert.AreEqual("gem_pack_1", sku.SKU[3]);
                var listener = new Listener();
                // listener.Store is read on the next line with no frames run in between.
                UnityPurchasing.Initialize(listener, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct("gem_pack_1", UnityEngine.Purchasing.ProductType.Consumable));
                Product product = listener.Store.products.WithID("gem_pack_1");
                listener.Store.InitiatePurchase(product);
                // Before StandInStore.SetPaid marks the product, the test expects the store to end
                // the purchase failed.
                Assert.IsTrue(listener.Failed);
                long cash = info.cash;
                var forged = new IAPRequestInfo { ProductId = "gem_pack_1", OrderId = "GPA.standin-1", PurchaseToken = "1", PlatformType = PlatformTypes.GooglePlayStore };
                // A receipt the store never issued is answered as not valid.
                Assert.IsFalse(Ask<IAPResponseInfo>(s, done => s.Network.InAppPurchase.VerifyGoogleReceipt(forged, done)).IsValidPurchase);

                StandInStore.SetPaid("gem_pack_1");
                listener.Store.InitiatePurchase(product);
                // After SetPaid, InitiatePurchase reaches ProcessPurchase, which leaves the paid
                // product in listener.Paid so its receipt can be read.
                IAPRequestInfo receipt = Receipt(listener.Paid);
                var response = Ask<IAPResponseInfo>(s, done => s.Network.InAppPurchase.VerifyGoogleReceipt(receipt, done));
                Assert.IsTrue(response.IsValidPurchase);
                Assert.AreEqual(550, response.BoughtProductInfo.ReceivedAmount);
                Assert.AreEqual(cash + 550, info.cash);
                // The same receipt sent again, or to the Apple check, is answered as not valid,
                // and cash stays at the once-added 550.
                Assert.IsFalse(Ask<IAPResponseInfo>(s, done => s.Network.InAppPurchase.VerifyGoogleReceipt(receipt, done)).IsValidPurchase);
                Assert.IsFalse(Ask<IAPResponseInfo>(s, done => s.Network.InAppPurchase.VerifyAppleReceipt(receipt, done)).IsValidPurchase);
                Assert.AreEqual(cash + 550, info.cash);
            }
        }

        [Test]
        public void AdsGachaRewardsOnlyAnAdWatchedAndCountsTheAdsLeft()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Viewer");
                // Ad type 0 starts with 10 ads left, and a gacha before any ad is consumed is
                // refused with AdvertisementCount_Zero.
                Assert.AreEqual(10, Ask<int>(s, done => s.Network.Advertisement.GetAdsRemainCount(0, done)));
                Ask<AdvertiseRewardInfo>(s, done => s.Network.Advertisement.GachaAds(AdsRewardType.Gem, done));
                Assert.AreEqual(ServerFailureType.AdvertisementCount_Zero, s.LastFailure);

                // Consuming one ad gives back two counts, the first dropping from 10 to 9; only
                // after that does the gem gacha pay, here 5 gems.
                CollectionAssert.AreEqual(new[] { 9, 3 }, Ask<List<int>>(s, done => s.Network.Advertisement.ConsumeAds(false, done)));
                long cash = info.cash;
                var reward = Ask<AdvertiseRewardInfo>(s, done => s.Network.Advertisement.GachaAds(AdsRewardType.Gem, done));
                Assert.AreEqual(CostType.Gem, reward.ReceivedType);
                Assert.AreEqual(cash + 5, info.cash);

                // With remainAdsRebirthCount set to 0, the true form of ConsumeAds is refused with
                // AdvertisementCount_Zero.
                info.remainAdsRebirthCount = 0;
                Ask<List<int>>(s, done => s.Network.Advertisement.ConsumeAds(true, done));
                Assert.AreEqual(ServerFailureType.AdvertisementCount_Zero, s.LastFailure);
            }
        }
    }
}
