// Stand-in for the game server: the cash shop (/cashshop/..., /iap/getsku), priced from the spec table CashshopSpec_CashShop.
using System.Collections.Generic;
using System.Linq;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterCashShopHandlers()
        {
            handlers["/cashshop/getallproductcost"] = request => new ProductCostInfo
            {
                ProductCostList = Table<CashShopSpec>(SharedConstants.SpecName_CashShopSpec).GetAllSpecList()
                    .ToDictionary(p => p.UniqueIndex, p => new KeyValuePair<CostType, int>(p.PriceType, p.Price)),
            };

            // The store's product id of each product paid in cash; the stand-in's store has no key to check receipts with.
            handlers["/iap/getsku"] = request =>
            {
                Dictionary<int, string> skus = Table<CashShopSpec>(SharedConstants.SpecName_CashShopSpec).GetAllSpecList()
                    .Where(p => p.PriceType == CostType.Cash).ToDictionary(p => p.UniqueIndex, p => "product." + p.UniqueIndex);
                return new IAPSKUInfo { Count = skus.Count, SKU = skus, GooglePublicKey = string.Empty };
            };
        }
    }
}
