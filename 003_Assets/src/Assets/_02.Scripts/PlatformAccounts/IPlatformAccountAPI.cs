using System;
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;

namespace Assets._02.Scripts.PlatformAccounts
{
    /// <summary>
    /// A sign-in platform (Google, Apple, local ...): signs the player in and hands back the platform account.
    /// </summary>
    public interface IPlatformAccountAPI
    {
        void Initialize();

        void Login(PlatformTypes platform, Action<PlatformAccountInfo> callback);

        void Logout();
    }
}
