// Stand-in for the game server: the cash shop (/cashshop/...: products of CashshopSpec bought with in-game goods, the
// hero and equipment gacha among them), purchases with real money (/iap/...: granted only against a receipt the store
// issued for that product, once), and ads (/ads/...).
using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Gacha;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Server.Definitions.PacketInfo;

namespace GameServer
{
    public partial class ServerAccount
    {
        /// <summary>Ads watched for the ads gacha (/ads/consume) whose reward is not taken yet.</summary>
        public int AdGachasToUse;
        public UTCDateTime AdRebirthResetTime;
    }

    public partial class Server
    {
        /// <summary>The purchase tokens of real-money receipts already granted.</summary>
        private readonly HashSet<string> grantedReceipts = new HashSet<string>();

        private void RegisterShopHandlers()
        {
            handlers["/cashshop/getallproductcost"] = request => new ProductCostInfo
            {
                ProductCostList = CashShopSpecs().ToDictionary(s => s.UniqueIndex, s => new KeyValuePair<CostType, int>(s.PriceType, s.Price)),
            };

            handlers["/cashshop/buyproduct"] = request => BuyCashShopProduct(request.RequireAccount(), request.Read<BuyCashShopProductRequestInfo>());

            handlers["/iap/getsku"] = request =>
            {
                var sku = CashShopSpecs().Where(s => !string.IsNullOrEmpty(s.PurchaseProductID)).ToDictionary(s => s.UniqueIndex, s => s.PurchaseProductID);
                // The stand-in store signs nothing, so there is no key to check its receipts with.
                return new IAPSKUInfo { Count = sku.Count, SKU = sku, GooglePublicKey = string.Empty };
            };

            handlers["/iap/verifygoogle"] = request => VerifyReceipt(request.RequireAccount().Info, request.Read<IAPRequestInfo>(),
                r => UnityEngine.Purchasing.StandInStore.IsIssued(r.ProductId, r.OrderId, r.PurchaseToken));
            // No Apple store issues receipts here, so none of them is valid.
            handlers["/iap/verifyapple"] = request => VerifyReceipt(request.RequireAccount().Info, request.Read<IAPRequestInfo>(), r => false);

            handlers["/ads/getcount"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                ResetAdCounts(account);
                return account.Info.remainAdsCount;
            };

            // An ad watched: for a rebirth (a few a month) or for the ads gacha (a few a day).
            handlers["/ads/consume"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                bool rebirth = request.Read<bool>();
                ResetAdCounts(account);
                if ((rebirth ? info.remainAdsRebirthCount : info.remainAdsCount) <= 0)
                    throw new Refusal(ServerFailureType.AdvertisementCount_Zero);
                if (rebirth)
                {
                    --info.remainAdsRebirthCount;
                    ++account.AdRebirthsToUse;
                }
                else
                {
                    --info.remainAdsCount;
                    ++account.AdGachasToUse;
                }
                return new List<int> { info.remainAdsCount, info.remainAdsRebirthCount };
            };

            handlers["/ads/gacha"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                AdsRewardType type = request.Read<AdsRewardType>();
                if (account.AdGachasToUse <= 0)
                    throw new Refusal(ServerFailureType.AdvertisementCount_Zero);
                var table = new GachaTable<AdvertiseGachaSpec>(battleAndShopRandom);
                foreach (AdvertiseGachaSpec spec in SpecRows<AdvertiseGachaSpec>(SharedConstants.SpecName_AdvertiseGachaSpec))
                    if (spec.RewardType == type && spec.GachaValueFrequency > 0)
                        table.AddItem(spec, spec.GachaValueFrequency);
                if (table.IsEmpty || !SpecRows<AdvertiseSpec>(SharedConstants.SpecName_AdvertiseSpec).Any(s => s.RewardType == type))
                    throw new Refusal(ServerFailureType.NoSpec);
                --account.AdGachasToUse;
                AdvertiseGachaSpec won = table.SelectRandomItem();
                var reward = new AdvertiseRewardInfo();
                switch (type)
                {
                    case AdsRewardType.Gem: reward.ReceivedType = CostType.Gem; break;
                    case AdsRewardType.Gold: reward.ReceivedType = CostType.Gold; break;
                    case AdsRewardType.Stamina: reward.ReceivedType = CostType.Stamina; break;
                    default: reward.ReceivedType = CostType.Item; break;
                }
                if (reward.ReceivedType == CostType.Item)
                {
                    // An item reward: GachaValue names the item, given ItemMinCount to ItemMaxCount times.
                    reward.ReceivedAmount = battleAndShopRandom.Next(Math.Max(won.ItemMinCount, 1), Math.Max(won.ItemMaxCount, Math.Max(won.ItemMinCount, 1)) + 1);
                    reward.NewItem = PutItems(info, won.GachaValue, reward.ReceivedAmount)[0];
                }
                else
                {
                    reward.ReceivedAmount = won.GachaValue;
                    AddGoods(info, reward.ReceivedType, won.GachaValue);
                }
                reward.Stamina = info.stamina;
                reward.NextStaminaUpdateTime = info.stamina_next_supply_time;
                return reward;
            };
        }

        private List<CashShopSpec> CashShopSpecs()
        {
            return SpecRows<CashShopSpec>(SharedConstants.SpecName_CashShopSpec);
        }

        private static UTCDateTime NextDay(UTCDateTime now)
        {
            return new UTCDateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(1);
        }

        private BoughtCashShopProductInfo BuyCashShopProduct(ServerAccount account, BuyCashShopProductRequestInfo buy)
        {
            AccountInfo info = account.Info;
            CashShopSpec spec = CashShopSpecs().FirstOrDefault(s => s.UniqueIndex == buy.ProductIndex);
            if (spec == null)
                throw new Refusal(ServerFailureType.NoSpec);
            if (!string.IsNullOrEmpty(spec.PurchaseProductID) || spec.ProductType == CashShopProductType.Package || spec.PriceType == CostType.Cash)
                throw new Refusal(ServerFailureType.CashShop_NotProperApiForCashProduct);
            bool gacha = spec.ProductType != CashShopProductType.Gem && spec.ProductType != CashShopProductType.Gold;
            List<HeroSpec> heroPool = RecruitableHeroSpecs();
            if (!string.IsNullOrEmpty(buy.HeroNameToPurchase) && !heroPool.Any(h => h.UniqueName == buy.HeroNameToPurchase))
                throw new Refusal(ServerFailureType.CashShop_InvalidSpecificHeroName);

            var bought = new BoughtCashShopProductInfo { UsedType = buy.PurchaseCostType };
            if (buy.PurchaseCostType == CostType.FreePurchase)
            {
                // A gacha free once in its interval, and in the shop's tutorial until the client is told it (/account/retrieve):
                // having cleared it then, the client asks its first free summon by the interval, which ends it here too.
                FreePurchaseHistoryInfo history;
                bool told = info.CurrentTutorialName == TutorialNames.ShopTutorial;
                bool inTutorial = !info.IsShopTutoCleared && !told;
                if (!gacha || !inTutorial && (spec.FreePurchaseIntervalHour <= 0
                    || info.FreePurchaseHistory.TryGetValue(spec.UniqueIndex, out history) && history.NextPurchaseTime > BattleShopNow))
                    throw new Refusal(ServerFailureType.CannotFreePurchase);
                if (!inTutorial)
                    info.FreePurchaseHistory[spec.UniqueIndex] = bought.UsedFreePurchase = new FreePurchaseHistoryInfo
                    {
                        CashShopSpecIndex = spec.UniqueIndex,
                        LastPurchaseTime = BattleShopNow,
                        NextPurchaseTime = BattleShopNow.AddHours(spec.FreePurchaseIntervalHour),
                        LastIntervalHour = spec.FreePurchaseIntervalHour,
                    };
                if (told)
                {
                    info.IsShopTutoCleared = true;
                    info.CurrentTutorialName = string.Empty;
                }
            }
            else
            {
                if (buy.PurchaseCostType != spec.PriceType || buy.CostAmount != spec.Price)
                    throw new Refusal(ServerFailureType.Gacha_InvalidCost);
                PayGoods(info, spec.PriceType, spec.Price);
                bought.UsedAmount = spec.Price;
            }

            switch (spec.ProductType)
            {
                case CashShopProductType.Gem:
                case CashShopProductType.Gold:
                    bought.ReceivedType = spec.ProductType == CashShopProductType.Gem ? CostType.Gem : CostType.Gold;
                    bought.ReceivedAmount = spec.TotalSupplyAmount;
                    AddGoods(info, bought.ReceivedType, spec.TotalSupplyAmount);
                    break;
                case CashShopProductType.PremiumHeroGacha:
                case CashShopProductType.CommonHeroGacha:
                    bought.ReceivedType = CostType.Hero;
                    bought.NewHeroFromGacha = DrawHeroes(account, heroPool, Math.Max(spec.AmountPerSupply, 1), buy.HeroNameToPurchase);
                    bought.ReceivedAmount = bought.NewHeroFromGacha.Length;
                    break;
                default:
                    bought.ReceivedType = CostType.Equipment;
                    bought.NewEquipFromGacha = DrawEquipments(info, Math.Max(spec.AmountPerSupply, 1));
                    bought.ReceivedAmount = bought.NewEquipFromGacha.Length;
                    break;
            }
            bought.Stamina = info.stamina;
            bought.NextStaminaUpdateTime = info.stamina_next_supply_time;
            bought.PackageProductPurchaseTime = info.PackageProductPurchaseTime;
            return bought;
        }

        /// <summary>Heroes drawn from the recruitable ones (a named one first, when the product names one).</summary>
        private HeroInfo[] DrawHeroes(ServerAccount account, List<HeroSpec> pool, int count, string named)
        {
            if (pool.Count == 0)
                throw new Refusal(ServerFailureType.Gacha_NoUnhiredHero);
            var table = new GachaTable<HeroSpec>(battleAndShopRandom);
            foreach (HeroSpec spec in pool)
                table.AddItem(spec, 1);
            var heroes = new List<HeroInfo>();
            for (int i = 0; i < count; ++i)
                heroes.Add(HireHero(account, i == 0 && !string.IsNullOrEmpty(named) ? named : table.SelectRandomItem().UniqueName));
            return heroes.ToArray();
        }

        private ItemInfo[] DrawEquipments(AccountInfo info, int count)
        {
            var table = new GachaTable<ItemGenBaseSpec>(battleAndShopRandom);
            foreach (ItemGenBaseSpec spec in SpecRows<ItemGenBaseSpec>("ItemGenSpec_BaseItem"))
                if (spec.ItemCategory == ItemCategory.Equipment)
                    table.AddItem(spec, 1);
            if (table.IsEmpty)
                throw new Refusal(ServerFailureType.Gacha_NoTargetGachaType);
            var items = new List<ItemInfo>();
            for (int i = 0; i < count; ++i)
                items.AddRange(PutItems(info, table.SelectRandomItem().UniqueIndex, 1));
            return items.ToArray();
        }

        /// <summary>
        /// A real-money purchase: granted only when the store says it issued this receipt for this product, and only
        /// once; else answered as not valid, with nothing granted.
        /// </summary>
        private IAPResponseInfo VerifyReceipt(AccountInfo info, IAPRequestInfo receipt, Func<IAPRequestInfo, bool> storeIssued)
        {
            var response = new IAPResponseInfo { ProductId = receipt.ProductId, CostType = CostType.Cash };
            CashShopSpec spec = CashShopSpecs().FirstOrDefault(s => !string.IsNullOrEmpty(s.PurchaseProductID) && s.PurchaseProductID == receipt.ProductId);
            if (spec == null || string.IsNullOrEmpty(receipt.PurchaseToken) || grantedReceipts.Contains(receipt.PurchaseToken) || !storeIssued(receipt))
                return response;
            grantedReceipts.Add(receipt.PurchaseToken);
            UTCDateTime now = BattleShopNow;
            var bought = new BoughtCashShopProductInfo { UsedType = CostType.Cash, ReceivedType = CostType.Gem };
            switch (spec.ShopType)
            {
                case CashShopType.DailyShop:
                    // Gems now, then the day's gems each day of the service (/account/takedailyreceiptproduct).
                    var service = new DailyReceiptProductServiceInfo { ProductIndex = spec.UniqueIndex, ServiceEndTime = now.AddDays(Math.Max(spec.NumberOfSupply, 1)), NextReceiveTime = NextDay(now) };
                    info.DailyReceiptProductServices[spec.UniqueIndex] = service;
                    bought.FirstReceivedAmount = bought.ReceivedAmount = spec.TotalSupplyAmount;
                    bought.ServiceEndTime = service.ServiceEndTime;
                    bought.NextReceiveTime = service.NextReceiveTime;
                    break;
                case CashShopType.PackageShop:
                    info.PackageProductPurchaseTime[spec.UniqueIndex] = now;
                    bought.ReceivedAmount = spec.TotalSupplyAmount;
                    break;
                default:
                    bought.ReceivedAmount = spec.TotalSupplyAmount;
                    break;
            }
            info.cash += bought.ReceivedAmount;
            bought.Stamina = info.stamina;
            bought.NextStaminaUpdateTime = info.stamina_next_supply_time;
            bought.PackageProductPurchaseTime = info.PackageProductPurchaseTime;
            response.IsValidPurchase = true;
            response.BoughtProductInfo = bought;
            return response;
        }

        // The ads gacha's count comes back each day, the rebirth ads' each month.
        private void ResetAdCounts(ServerAccount account)
        {
            AccountInfo info = account.Info;
            UTCDateTime now = BattleShopNow;
            if (info.adsResetTime <= now)
            {
                info.remainAdsCount = SharedConstants.MaxAdvertisementCount;
                info.adsResetTime = NextDay(now);
            }
            if (account.AdRebirthResetTime <= now)
            {
                info.remainAdsRebirthCount = SharedConstants.MaxAdvertisementRebirthCount;
                account.AdRebirthResetTime = now.Month == 12 ? new UTCDateTime(now.Year + 1, 1, 1, 0, 0, 0) : new UTCDateTime(now.Year, now.Month + 1, 1, 0, 0, 0);
            }
        }
    }
}
