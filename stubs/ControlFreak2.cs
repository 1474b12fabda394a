// Stand-in for ControlFreak2's CF2Input: the keys that the host holds down this frame, by name
// (w a s d shift c v r f 0 = - !).
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();

        // The host calls this before each frame.
        public static void Hold(IEnumerable<string> keys)
        {
            before = held;
            held = new HashSet<string>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(Name(key));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(Name(key));
        }

        // Down only in the first frame of a hold.
        public static bool GetKeyDown(string key)
        {
            return held.Contains(key) && !before.Contains(key);
        }

        public static float GetAxisRaw(string axis)
        {
            return axis == "Vertical" ? Axis("w", "s") : Axis("d", "a");
        }

        static float Axis(string plus, string minus)
        {
            return (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0);
        }

        static string Name(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.Alpha0: return "0";
                case KeyCode.Equals: return "=";
                case KeyCode.Minus: return "-";
                case KeyCode.LeftShift: return "shift";
                default: return key.ToString().ToLowerInvariant();
            }
        }
    }
}
