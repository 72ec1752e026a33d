// Stand-in for UnityEngine's Screen, Input, Touch and KeyCode. The screen is a fixed 1280x720. There is no keyboard,
// mouse or touch screen: the host plays the user. Input.SimulateKeyDown (stand-in only) makes GetKeyDown true for
// that key during the next frame only; the pointer position and the touches are set by the other stand-ins (NGUI's
// UICamera) through the internal fields.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public struct Touch
    {
        internal Vector2 pos;

        public Vector2 position { get { return pos; } }
    }

    public static class Input
    {
        static readonly object gate = new object();
        static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();

        internal static Vector3 pointer;
        internal static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get { return pointer; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static bool GetKeyDown(KeyCode key)
        {
            lock (gate)
            {
                int frame;
                return keyDownFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
            }
        }

        // Stand-in only: the key goes down in the next frame (GetKeyDown is true during that frame only).
        public static void SimulateKeyDown(KeyCode key)
        {
            lock (gate) keyDownFrame[key] = Time.frameCount + 1;
        }
    }
}
