// Stand-in for Unity's Input and KeyCode: keys, axes and mouse buttons are set by the host
// (PressKey, SetAxis, SetMouseButton are host calls, not Unity API).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<int> buttons = new HashSet<int>();

        /// <summary>
        /// Host: the key is down (GetKeyDown and GetKey) for the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>
        /// Host: GetAxis and GetAxisRaw return the value until it is changed.
        /// </summary>
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        /// <summary>
        /// Host: GetMouseButton returns the state until it is changed.
        /// </summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                buttons.Add(button);
            }
            else
            {
                buttons.Remove(button);
            }
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }

        internal static void Clear()
        {
            pressed.Clear();
            axes.Clear();
            buttons.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static bool GetKeyDown(string name) => pressed.Contains(KeyFromName(name));

        public static bool GetKey(KeyCode key) => pressed.Contains(key);

        public static bool GetKey(string name) => pressed.Contains(KeyFromName(name));

        public static bool GetMouseButton(int button) => buttons.Contains(button);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        /// <summary>
        /// Unity's key names: "1", "a", "[1]" (keypad), "escape", "space", "return", "up"...
        /// </summary>
        static KeyCode KeyFromName(string name)
        {
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9')
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z')
            {
                return KeyCode.A + (name[0] - 'a');
            }
            if (name.Length == 3 && name[0] == '[' && name[1] >= '0' && name[1] <= '9' && name[2] == ']')
            {
                return KeyCode.Keypad0 + (name[1] - '0');
            }
            switch (name)
            {
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "return": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                default: return KeyCode.None;
            }
        }
    }
}
