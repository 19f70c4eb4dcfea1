// Stand-in for Unity (UnityEngine.Application): paths, platform and the log event.
// persistentDataPath is the folder named by the setting INN_PERSISTENT_DATA_PATH, else PersistentData under the current folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        // Raised when the game asks to quit; the host ends the run.
        public static event Action quitting;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("INN_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.CurrentDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// Fixed here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "stand-in"; } }
        /// <summary>
        /// Always English here; Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// Always the local network here; Unity checks the connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// Starts at 0 here, where Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }

        public static void Quit()
        {
            Action handler = quitting;
            if (handler != null)
                handler();
        }

        // No browser here: the address is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
                return;
            // As in Unity, a listener that throws doesn't stop the game.
            foreach (LogCallback listener in handler.GetInvocationList())
            {
                try
                {
                    listener(condition, stackTrace, type);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception in a log listener: " + e);
                }
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }
}
