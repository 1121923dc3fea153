// Stand-in for UnityEngine.Input and KeyCode (Unity engine): mouse button 0 and key presses set by Host.SetMouse/PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static bool held, pendingDown, pendingUp, down, up;
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Only button 0 is tracked and other buttons always read false, unlike Unity, which also
        /// reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void Set(Vector3 position, bool press)
        {
            mousePosition = position;
            if (press && !held) pendingDown = true;
            if (!press && held) pendingUp = true;
            held = press;
        }

        internal static void BeginFrame()
        {
            down = pendingDown;
            up = pendingUp;
            pendingDown = pendingUp = false;
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            held = pendingDown = pendingUp = false;
            pendingKeys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
