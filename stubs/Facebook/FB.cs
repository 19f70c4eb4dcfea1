// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init works, nobody is ever signed in. A login reports
// itself cancelled, with no access token; the game's own Test/guest login is the one used.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        // Null: no one is signed in.
        public static AccessToken CurrentAccessToken { get; private set; }

        public string UserId { get; private set; }
    }

    public static class FB
    {
        private class LoginResult : ILoginResult
        {
            public bool Cancelled { get { return true; } }
            public AccessToken AccessToken { get { return null; } }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null)
                callback(new LoginResult());
        }

        public static void LogOut()
        {
        }
    }
}
