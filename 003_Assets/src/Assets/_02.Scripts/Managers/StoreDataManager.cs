using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;

/// <summary>
/// The shops' consignment sales: the equipment each shop (by level instance id) has on sale.
/// </summary>
public class StoreDataManager
{
    private Dictionary<long, ConsignmentSaleInfo> stores = new Dictionary<long, ConsignmentSaleInfo>();

    public bool HasStore(long storeId)
    {
        return stores.ContainsKey(storeId);
    }

    public long[] GetOnConsignmentSaleProducts(long storeId)
    {
        ConsignmentSaleInfo store;
        if (stores.TryGetValue(storeId, out store) == false || store.ProductsOnSale == null)
        {
            return new long[0];
        }

        return store.ProductsOnSale.ToArray();
    }

    /// <summary>
    /// A hero bought one of the shop's products: it leaves the sale and joins the sold out list.
    /// </summary>
    public void SellConsignmentSaleProduct(long storeId, long itemId, SoldEquipmentToHeroInfo soldInfo)
    {
        ConsignmentSaleInfo store;
        if (stores.TryGetValue(storeId, out store) == false)
        {
            return;
        }

        if (store.ProductsOnSale != null)
        {
            store.ProductsOnSale.Remove(itemId);
        }

        if (soldInfo != null && soldInfo.SoldInfo != null)
        {
            if (store.SoldOutProducts == null)
            {
                store.SoldOutProducts = new List<SoldOutInfo>();
            }

            store.SoldOutProducts.Add(soldInfo.SoldInfo);
        }
    }
}
