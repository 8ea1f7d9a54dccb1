// Stand-in for UnityEngine.Time (Unity engine): plain .NET replacement so the game's scripts run off-engine.
// Engine.Frame advances it by Engine.FrameTime each frame; inside FixedUpdate it reports the fixed step.
namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixed;
        internal static double now, fixedNow, unscaledNow;
        static float delta = 1f / 60f;

        public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } internal set { delta = value; } }
        public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
        public static float time { get { return (float)(inFixed ? fixedNow : now); } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        internal static void Reset()
        {
            inFixed = false; now = fixedNow = unscaledNow = 0; delta = unscaledDeltaTime = Engine.FrameTime;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f;
        }
    }
}
