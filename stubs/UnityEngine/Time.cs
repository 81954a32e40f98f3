// Stand-in for Unity's UnityEngine.Time (headless engine stand-in): a simulated clock.
namespace UnityEngine
{
    /// <summary>
    /// The frame clock: each frame lasts 1 / Application.targetFrameRate seconds (60 when unset),
    /// scaled by timeScale.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            unscaledDeltaTime = 1f / rate;
            deltaTime = unscaledDeltaTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
            frameCount++;
        }
    }
}
