using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Server.Definitions.PacketInfo;

/// <summary>
/// Products bought for a term that hand out their goods every day (by cash shop product index).
/// </summary>
public class DailyReceiptProductServiceManager
{
    private Dictionary<int, DailyReceiptProductServiceInfo> services = new Dictionary<int, DailyReceiptProductServiceInfo>();

    public DailyReceiptProductServiceManager(AccountInfo info)
    {
        if (info.DailyReceiptProductServices != null)
        {
            foreach (var pair in info.DailyReceiptProductServices)
            {
                services[pair.Key] = pair.Value;
            }
        }
    }

    public DailyReceiptProductServiceInfo FindServiceInfo(int productIndex)
    {
        DailyReceiptProductServiceInfo info;
        services.TryGetValue(productIndex, out info);
        return info;
    }

    public void RegisterNewService(DailyReceiptProductServiceInfo info)
    {
        services[info.ProductIndex] = info;
    }
}
