/*
 * Google Play Games version of the platform account API: login reports the signed-in Play Games
 * user ID and logout signs out.
 */
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;
using System;

namespace Assets._02.Scripts.PlatformAccounts.Google
{
    public class GoogleAccountAPI : IPlatformAccountAPI
    {
        /// <summary>
        /// Nothing needs setting up here.
        /// </summary>
        public void Initialize()
        {
        }

        public void Login(PlatformTypes platform, Action<PlatformAccountInfo> callback)
        {
            // The callback runs at once with platform Google and the user ID as AccessToken,
            // whatever platform is passed in.
            var userId = GooglePlayGames.PlayGamesPlatform.Instance.GetUserId();
            callback(new PlatformAccountInfo { Platform = PlatformTypes.Google, AccessToken = userId});
        }

        public void Logout()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        }
    }
}
