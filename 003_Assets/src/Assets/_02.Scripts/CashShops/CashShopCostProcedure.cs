/*
 * Fills in the price type and price of every blue-star-event and scenario-hero-money product from
 * a server cost table. GetAllProductsCost sends one request. When its callback runs, each product
 * of those two shop types is looked up by UniqueIndex in the returned ProductCostList, and its
 * spec object is updated in place.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;

namespace Assets._02.Scripts.CashShops
{
    public class CashShopCostProcedure
    {
        #region Procedure
        public static void GetAllProductsCost()
        {
            GameInstance.Instance.Network.CashShop.GetAllProductCost(new CallbackDelegate<ProductCostInfo>(response =>
                {
                    var table = response.ProductCostList;
                    var types = new List<CashShopType>() { CashShopType.BlueStarEvent, CashShopType.ScenarioHeroMoney };
                    foreach (var type in types)
                    {
                        var products = GameInstance.Instance.CashShopSpecManager.GetProductList(type);
                        foreach (var pd in products)
                        {
                            KeyValuePair<CostType, int> kvp;
                            // Every product of these two types must have an entry in the table. A
                            // missing one throws, and the products after it in the loop keep no
                            // new price.
                            if (table.TryGetValue(pd.UniqueIndex, out kvp))
                            {
                                pd.PriceType = kvp.Key;
                                pd.Price = kvp.Value;
                            }
                            else
                            {
                                throw new global::System.Exception("No enter here!");
                            }
                        }
                    }
                }));
        }
        #endregion
    }
}
