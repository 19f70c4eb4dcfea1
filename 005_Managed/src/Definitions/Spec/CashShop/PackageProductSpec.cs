/*
 * Package row holding up to three product slots, each with a type, rarity and amount, plus two UI
 * text IDs. The same data also fits the two dictionaries keyed by product type.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    //-------------------------------------------
    // 패키지 상품 명세 정보
    //-------------------------------------------
    public class PackageProductSpec
    {
        public int PackageID;
        public PackageType PackageType;
        public PackageProductType ProductType1;
        public Types.Rarity ProductRarity1;
        public int ProductAmount1;
        public PackageProductType ProductType2;
        public Types.Rarity ProductRarity2;
        public int ProductAmount2;
        public PackageProductType ProductType3;
        public Types.Rarity ProductRarity3;
        public int ProductAmount3;
        public string Line2UiNameID;
        public string Line3UiNameID;

        /// <summary>
        /// Both dictionaries start null here. Keyed by product type, two slots with the same type
        /// cannot both be stored.
        /// </summary>
        public Dictionary<PackageProductType, int> ProductAmounts;
        public Dictionary<PackageProductType, Types.Rarity> ProductRarities;
    }
}
