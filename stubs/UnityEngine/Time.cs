// Stand-in for Unity (UnityEngine.Time): a clock that advances a fixed 1/30 s a frame, so that runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This never restarts on a scene load here, while in Unity it counts from when the last
        /// level was loaded.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
    }
}
