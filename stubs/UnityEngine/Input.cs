// Stand-in for UnityEngine.Input: keys and the mouse set by the player's commands for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool mouse;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        internal static void EndOfFrame() { down.Clear(); mouse = false; }
    }

    public enum KeyCode { Return = 13, Escape = 27, Space = 32, A = 97, S = 115, Z = 122 }
}
