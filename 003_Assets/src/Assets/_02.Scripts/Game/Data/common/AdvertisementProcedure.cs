/*
 * Static checks on the account's remaining ad views, normal and rebirth, each needing a count
 * above zero, plus a shared counter of prop clicks.
 */
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using Inn.Client.Network.Clients;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertisementProcedure
{

    public AdvertisementProcedure()
    {
    }

    public static bool IsAdsAvailable
    {
        get
        {
            // A zero or negative count reads as unavailable.
            if ( GameInstance.Instance.PlayerData.AccountData.RemainAdsCount <= 0 )
                return false;
            return true;
        }
    }

    public static bool IsAdsRebirthAvailable
    {
        get
        {
            if ( GameInstance.Instance.PlayerData.AccountData.RemainAdsRebirthCount <= 0 )
                return false;
            return true;
        }
    }

    public static int PropClickedCount { get; set; }
}
