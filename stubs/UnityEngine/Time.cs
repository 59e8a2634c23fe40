// Stand-in for UnityEngine's Time (Unity engine, not available here): simulated frame time from EngineDriver,
// scaled by timeScale; inside FixedUpdate deltaTime and time are the fixed step's.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_RealTime;
        internal static double s_FixedTime;
        internal static bool s_InFixed;
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 0.02f;

        public static float deltaTime => s_InFixed ? s_FixedDeltaTime : EngineDriver.FrameTime * s_TimeScale;
        public static float unscaledDeltaTime => EngineDriver.FrameTime;
        public static float time => (float)(s_InFixed ? s_FixedTime : s_Time);
        internal static double Now => s_InFixed ? s_FixedTime : s_Time;

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value;
        }

        internal static void Reset()
        {
            s_Time = s_RealTime = s_FixedTime = 0;
            s_InFixed = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
        }
    }
}
