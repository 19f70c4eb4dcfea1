// Stand-in for the game server: the honor shop (/honorshop/...): heroes and runes sold for honor points at the prices
// of HonorshopSpec, its list drawn anew on its time (free) or sooner for gems.
using System.Collections.Generic;
using System.Linq;
using Inn.Base.Common.Constant;
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

namespace GameServer
{
    public partial class Server
    {
        private HonorShopSpecManager HonorShopPrices
        {
            get { return new HonorShopSpecManager(new SpecLoader<HonorShopSpec>(SharedConstants.SpecName_HonorShopSpec, true)); }
        }

        private void RegisterHonorShopHandlers()
        {
            handlers["/honorshop/updateprice"] = request =>
            {
                request.RequireAccount();
                HonorShopSpecManager prices = HonorShopPrices;
                return new HonorShopPriceInfo { HeroPrices = prices.HeroPrices, RunePrices = prices.RunePrices };
            };

            handlers["/honorshop/refreshlist"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                HonorShopInfo shop = info.HonorShopInfo;
                if (shop.NextRefreshTime > BattleShopNow)
                    PayGoods(info, CostType.Gem, SharedConstants.HonorShopHeroRefreshGemCost);
                HonorShopSpecManager prices = HonorShopPrices;
                List<string> heroes = RecruitableHeroSpecs().Where(s => prices.HeroPrices.ContainsKey(s.Grade))
                    .Select(s => s.UniqueName).OrderBy(n => battleAndShopRandom.Next()).ToList();
                List<int> runes = SpecRows<ItemGenBaseSpec>("ItemGenSpec_BaseItem")
                    .Where(s => s.ItemCategory == ItemCategory.Rune && !s.UserCreated && prices.RunePrices.ContainsKey(s.Rarity))
                    .Select(s => s.UniqueIndex).OrderBy(n => battleAndShopRandom.Next()).ToList();
                // At least the least count of each, then the rest of the shelf by chance.
                int heroCount = System.Math.Min(heroes.Count, System.Math.Max(SharedConstants.HonorShopHeroMinCount,
                    SharedConstants.HonorShopMaxCount - System.Math.Min(runes.Count, SharedConstants.HonorShopRuneMinCount) - battleAndShopRandom.Next(3)));
                int runeCount = System.Math.Min(runes.Count, SharedConstants.HonorShopMaxCount - heroCount);
                shop.CurrentHonorHeroes = heroes.Take(heroCount).ToList();
                shop.CurrentHonorRunes = runes.Take(runeCount).ToList();
                shop.IsHeroPurchased = shop.CurrentHonorHeroes.ToDictionary(n => n, n => false);
                shop.IsRunePurchased = shop.CurrentHonorRunes.ToDictionary(n => n, n => false);
                shop.NextRefreshTime = BattleShopNow.AddHours(SharedConstants.HonorShopRefreshIntervalHour);
                return shop;
            };

            handlers["/honorshop/purchasehero"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                string name = request.Read<HonorShopRequestInfo>().HeroUniqueName;
                HonorShopInfo shop = info.HonorShopInfo;
                bool purchased;
                HeroSpec spec = HeroSpecNamed(name ?? "");
                if (spec == null || !shop.IsHeroPurchased.TryGetValue(name, out purchased) || purchased)
                    throw new Refusal(ServerFailureType.InvalidHonorHeroPurchaseRequest);
                PayGoods(info, CostType.HonorPoint, HonorShopPrices.HonorHeroPrice(spec.Grade));
                shop.IsHeroPurchased[name] = true;
                return new HonorShopResponseInfo { PurchasedHero = HireHero(account, name) };
            };

            // A rune of the list, or the one a season's winner put on sale in its name (while on sale, once).
            handlers["/honorshop/purchaserune"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                int index = request.Read<HonorShopRequestInfo>().RuneUniqueIndex;
                HonorShopInfo shop = info.HonorShopInfo;
                ItemGenBaseSpec spec = BaseItemSpec(index);
                if (spec == null)
                    throw new Refusal(ServerFailureType.InvalidHonorRunePurchaseRequest);
                AccountInfo seller = null;
                bool purchased;
                if (spec.UserCreated)
                {
                    seller = Accounts.Values.Select(a => a.Info).FirstOrDefault(i => i.HonorArenaSuperGrandSlamRuneUniqueIndex == index && i.HonorArenaSuperGrandSlamRuneSaleEndTime > BattleShopNow);
                    if (seller == null)
                        throw new Refusal(ServerFailureType.InvalidHonorRunePurchaseRequest);
                    if (info.EquipItemInventory.Values.Any(i => i.BaseItemIndex == index && i.SuperGrandSlammerName == seller.HonorArenaSuperGrandSlamRunePrefix))
                        throw new Refusal(ServerFailureType.HonorArenaSuperGrandSlamRuneAlreadyBought);
                }
                else if (!shop.IsRunePurchased.TryGetValue(index, out purchased) || purchased)
                    throw new Refusal(ServerFailureType.InvalidHonorRunePurchaseRequest);
                PayGoods(info, CostType.HonorPoint, HonorShopPrices.HonorRunePrice(spec.Rarity));
                ItemInfo rune = PutItems(info, index, 1)[0];
                if (seller != null)
                    rune.SuperGrandSlammerName = seller.HonorArenaSuperGrandSlamRunePrefix;
                else
                    shop.IsRunePurchased[index] = true;
                return new HonorShopResponseInfo { PurchasedRune = rune };
            };
        }
    }
}
