/*
 * Turns honor shop rows into two price tables, hero price by hero grade and rune price by rune
 * rarity, and serves lookups from them.
 */
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;

namespace Inn.Base.Common.Spec
{
    public class HonorShopSpecManager
    {
        public HonorShopSpecManager(ISpecLoader<HonorShopSpec> specLoader)
        {
            var HonorShopSpecs = specLoader.GetAllSpecList();

            this.heroPrice = new Dictionary<HeroGrade, int>();
            this.runePrice = new Dictionary<Rarity, int>();

            foreach (var shop in HonorShopSpecs)
            {
                this.heroPrice.Add(shop.HeroGrade, shop.HeroPrice);
                // Both Adds run for each row, so grades must be distinct across rows and so must
                // rarities, or construction throws.
                this.runePrice.Add(shop.RuneRarity, shop.RunePrice);
            }
        }

        public int HonorHeroPrice(HeroGrade grade)
        {
            // An unlisted grade throws KeyNotFoundException, and so does an unlisted rarity below.
            return this.heroPrice[grade];
        }

        public int HonorRunePrice(Rarity rarity)
        {
            return this.runePrice[rarity];
        }

        /// <summary>
        /// Returns the same dictionary that the lookups use, not a copy.
        /// </summary>
        public Dictionary<HeroGrade, int> HeroPrices { get { return heroPrice; } }
        public Dictionary<Rarity, int> RunePrices { get { return runePrice; } }

        private Dictionary<HeroGrade, int> heroPrice;
        private Dictionary<Rarity, int> runePrice;
    }
}
