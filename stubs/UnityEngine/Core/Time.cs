// Stand-in for Unity's Time: each frame advances by PlayerLoop's fixed step, so every run is the same.
namespace UnityEngine
{
    public static class Time
    {
        static float s_levelStart;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Unlike Unity, this is not smoothed; it equals deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get { return realtimeSinceStartup; } }
        public static float fixedDeltaTime { get; set; } = PlayerLoop.FrameStep;
        /// <summary>
        /// This advances by the frame step, not by real elapsed time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_levelStart; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { s_levelStart = time; }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = s_levelStart = 0f; frameCount = 0; timeScale = 1f; }
    }
}
