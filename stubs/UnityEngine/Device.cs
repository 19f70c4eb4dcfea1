// Stand-in for Unity's device side (Screen, SystemInfo, Handheld, QualitySettings, Profiler): a fixed portrait screen of
// 720x1280 (the game's views are portrait), this machine's facts, and the memory figures of the .NET heap.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        /// <summary>
        /// Kept but acts on nothing here; in Unity setting it changes when the device's screen may
        /// dim.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        // Stable for this machine and data folder, as Unity's is for a device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string graphicsDeviceName { get { return "Stand-in (no graphics)"; } }
    }

    // No screen here: the activity indicator is never shown.
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0,
        InversedLarge = 1,
        Small = 2,
        InversedSmall = 3,
    }

    // Nothing is rendered, so the quality level changes nothing.
    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }

    public static class Profiler
    {
        private static uint Reserved { get { return (uint)Math.Min(GC.GetGCMemoryInfo().HeapSizeBytes, uint.MaxValue); } }
        private static uint Used { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }

        public static uint usedHeapSize { get { return Used; } }
        public static uint GetTotalAllocatedMemory() { return Used; }
        public static uint GetTotalReservedMemory() { return Math.Max(Reserved, Used); }
        public static uint GetTotalUnusedReservedMemory() { return GetTotalReservedMemory() - Used; }
        public static uint GetMonoHeapSize() { return GetTotalReservedMemory(); }
        public static uint GetMonoUsedSize() { return Used; }
    }
}
