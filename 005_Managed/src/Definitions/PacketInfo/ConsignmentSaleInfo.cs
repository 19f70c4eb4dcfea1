/*
 * Store state listing product ids still on sale and SoldOutInfo entries for sold ones.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class ConsignmentSaleInfo
    {
        public long StoreId;
        public int StoreLevel;
        public List<long> ProductsOnSale;
        public List<SoldOutInfo> SoldOutProducts;
    }
}
