// Stand-in for the Unity engine: UnityEngine.Time. Every frame advances game time by one fixed step
// (StandInPlayer.FrameStep), so runs repeat exactly; real time is game time.
namespace UnityEngine
{
    /// <summary>
    /// Frame timing, driven by StandInPlayer.
    /// </summary>
    public static class Time
    {
        private static float scale = 1f;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = StandInPlayer.FrameStep;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float deltaTime { get { return StandInPlayer.FrameStep * scale; } }
        public static float unscaledDeltaTime { get { return StandInPlayer.FrameStep; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
    }
}
