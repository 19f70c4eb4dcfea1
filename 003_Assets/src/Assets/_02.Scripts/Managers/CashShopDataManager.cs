/*
 * Each load clears the flags and copies the account info's, so a null map leaves none. A product
 * counts as a first purchase when it has no entry or its entry is false. For example, an unknown
 * index gives true, and only an entry set true, from the server or FirstPurchaseComplete, gives
 * false.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;

/// <summary>
/// Which cash shop products the player has bought once (their first purchase bonus is spent).
/// </summary>
public class CashShopDataManager
{
    private Dictionary<int, bool> purchasedProducts = new Dictionary<int, bool>();

    public void LoadFromServer(AccountInfo info)
    {
        purchasedProducts.Clear();
        if (info.IsGemPackagePurchased != null)
        {
            foreach (var pair in info.IsGemPackagePurchased)
            {
                purchasedProducts[pair.Key] = pair.Value;
            }
        }
    }

    public bool IsFirstPurchase(int productIndex)
    {
        bool purchased;
        return purchasedProducts.TryGetValue(productIndex, out purchased) == false || purchased == false;
    }

    public void FirstPurchaseComplete(int productIndex)
    {
        purchasedProducts[productIndex] = true;
    }
}
