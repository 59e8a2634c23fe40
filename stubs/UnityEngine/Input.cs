// Stand-in for UnityEngine's Input and KeyCode (Unity engine, not available here): keys and mouse buttons the
// host pressed for the current frame, and the pointer position in screen pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_PendingButtons = new HashSet<int>();
        internal static readonly HashSet<int> s_Buttons = new HashSet<int>();
        internal static Vector3 s_MousePosition;

        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => s_Buttons.Contains(button);
        public static Vector3 mousePosition => s_MousePosition;

        internal static void BeginFrame()
        {
            s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_Buttons.UnionWith(s_PendingButtons);
            s_PendingButtons.Clear();
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
            s_Buttons.Clear();
        }
    }

    public enum KeyCode
    {
        Tab = 9,
        Escape = 27,
        Space = 32,
        Q = 113,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        LeftAlt = 308,
    }
}
