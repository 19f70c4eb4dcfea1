/*
 * Shows a Unity ad after the server confirms consuming one, then calls the given handler only when
 * the ad result is Finished.
 */
using System;
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using UnityEngine;
using UnityEngine.Advertisements;
using Object = UnityEngine.Object;

public class UnityAdsProcedure
{
    public delegate void CallbackDelegate();
    /// <summary>
    /// Held statically, so a newer call replaces the handler of an ad still playing.
    /// </summary>
    public static CallbackDelegate FinishHandler; 

    public static void ShowUnityAdvertisement( bool isRebirth, CallbackDelegate finishHandler )
    {
        ShowOptions option = new ShowOptions();
        option.resultCallback = Callback;

        FinishHandler = finishHandler;

        // When no ad is ready, nothing is consumed or shown and the handler is never called.
        if ( Advertisement.IsReady() )
        {
            GameInstance.Instance.Network.Advertisement.ConsumeAds( isRebirth,
                delegate (List<int> response)
                {
                    // The response holds the normal and rebirth counts in that order; a negative
                    // first count throws before either is stored or the ad is shown.
                    if ( response[0] < 0 )
                    {
                        throw new Exception( "Invalid advertisement consume try" );
                    }

                    GameInstance.Instance.PlayerData.AccountData.RemainAdsCount = response[0];
                    GameInstance.Instance.PlayerData.AccountData.RemainAdsRebirthCount = response[1];
                    Advertisement.Show( null, option );
                });


        }
    }

    static void Callback( ShowResult obj )
    {
        if ( obj == ShowResult.Finished )
            if ( FinishHandler != null ) FinishHandler();
    }
}
