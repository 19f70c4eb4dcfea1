#if UNITY_EDITOR || DEBUG || TESTMODE
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Assets._02.Scripts.PlatformAccounts.Proxy
{
    public class LocalAccountAPI : IPlatformAccountAPI
    {
        public void Initialize()
        {
        }

        public void Login(PlatformTypes platform, Action<PlatformAccountInfo> callback)
        {
            string accessToken = TryLoadLocalAccessToken();

            if (accessToken == null)
            {
                accessToken = "local:" + SystemInfo.deviceUniqueIdentifier;
                SaveLocalAccessToken(accessToken);
                callback(new PlatformAccountInfo()
                {
                    Platform = platform,
                    AccessToken = accessToken
                });
            }
            else
            {
                callback(new PlatformAccountInfo()
                {
                    Platform = platform,
                    AccessToken = accessToken
                });
            }
        }

        public void Logout()
        {
            UiWinSimpleNotification.CreateA1("Logout Success");
            SaveLocalAccessToken(string.Empty);
        }

        string TryLoadLocalAccessToken()
        {
            if (File.Exists(GameInstance.Instance.LocalAccountAccessTokenSavePath))
            {
                using (StreamReader streamReader = new StreamReader(GameInstance.Instance.LocalAccountAccessTokenSavePath, Encoding.UTF8))
                {
                    return streamReader.ReadLine().Trim();
                }
            }

            return null;
        }

        void SaveLocalAccessToken(string accessToken)
        {
            using (StreamWriter streamWriter = new StreamWriter(GameInstance.Instance.LocalAccountAccessTokenSavePath, false, Encoding.UTF8))
            {
                streamWriter.WriteLine(accessToken);
            }
        }
    }
}
#endif // UNITY_EDITOR || DEBUG || TESTMODE
