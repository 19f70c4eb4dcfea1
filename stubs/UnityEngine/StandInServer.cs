// Stand-in for Unity's networking (shared by WWW, UnityWebRequest and BestHTTP's stand-in): when the setting
// INN_SERVER_URL (an environment variable) is set, every request goes to that address instead of the host the game
// names, with its path and query kept. The addresses written in the code are never called.
using System;

namespace UnityEngine
{
    internal static class StandInServer
    {
        public static Uri Rewrite(Uri uri)
        {
            string server = Environment.GetEnvironmentVariable("INN_SERVER_URL");
            if (string.IsNullOrEmpty(server))
                return uri;
            var baseUri = new Uri(server.TrimEnd('/') + "/");
            return new Uri(baseUri, uri.PathAndQuery.TrimStart('/'));
        }

        public static Uri Rewrite(string url)
        {
            return Rewrite(new Uri(url));
        }
    }
}
