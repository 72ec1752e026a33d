// Stand-in for UnityEngine's Time: game time advanced by the host's frame loop (EngineHost.Frame).
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static float gameTime, frameDelta, unscaledDelta, unscaledGameTime;
        internal static bool inFixedStep;
        static float scale = 1f;

        /// <summary>
        /// Unity gives fixedTime here inside FixedUpdate, while this stub gives frame time even
        /// while inFixedStep is set.
        /// </summary>
        public static float time { get { return gameTime; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float unscaledTime { get { return unscaledGameTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }
}
