/*
 * Cash shop product row: display text and icon, shop type, sort order, price and discount, product
 * type, supply amounts, package link, purchase limits and store product ID.
 */
namespace Inn.Network.API.Definitions.Spec
{
    public class CashShopSpec
    {
        public int UniqueIndex;
        public string UiNameID;

        public string IconName;

        public string UiNameSubTextID;

        public CashShopType ShopType;

        public int SortNumber;

        public Types.CostType PriceType;

        public int Price;

        public float DiscountPercentage;

        public CashShopProductType ProductType;

        public int NumberOfSupply;

        public int AmountPerSupply;

        public int BonusPerSupply;

        public int PackageID;

        public int FreePurchaseIntervalHour;

        public int PurchaseCountMax;

        public CashShopPackageInterval PurchaseDuration;

        public string PurchaseProductID;

        /// <summary>
        /// Adds the bonus to the base amount per supply, so 100 plus 10 gives 110. NumberOfSupply
        /// is not multiplied in.
        /// </summary>
        public int TotalSupplyAmount
        {
            get { return this.AmountPerSupply + this.BonusPerSupply; }
        }
    }
}
