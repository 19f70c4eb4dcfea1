// Stand-in for the game server: the honor shop (/honorshop/...), priced from the spec table HonorshopSpec_Data.
using Inn.Network.API.Definitions.PacketInfo;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterHonorShopHandlers()
        {
            handlers["/honorshop/updateprice"] = request =>
                new HonorShopPriceInfo { HeroPrices = HonorShopSpec.HeroPrices, RunePrices = HonorShopSpec.RunePrices };
        }
    }
}
