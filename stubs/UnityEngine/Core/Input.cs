// Stand-in for the Unity engine's Input: keys, buttons and the mouse as the host sets them for the next
// frame. A key set by the host is down for that one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> nextButtons = new HashSet<string>(), buttons = new HashSet<string>();
        static readonly HashSet<int> nextMouse = new HashSet<int>(), mouse = new HashSet<int>(), lastMouse = new HashSet<int>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<int> heldMouse = new HashSet<int>();
        static Vector3 nextMousePosition;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey { get { return keys.Count > 0 || mouse.Count > 0; } }
        /// <summary>
        /// Only keys count here, while in Unity a mouse button pressed this frame also makes
        /// anyKeyDown true.
        /// </summary>
        public static bool anyKeyDown { get { foreach (KeyCode k in keys) if (!lastKeys.Contains(k)) return true; return false; } }
        /// <summary>
        /// Always empty here, whatever the host does, while Unity lists the connected joysticks.
        /// </summary>
        public static string[] GetJoystickNames() { return new string[0]; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        public static bool GetKey(string key) { return GetKey(Parse(key)); }
        public static bool GetKeyDown(string key) { return GetKeyDown(Parse(key)); }
        /// <summary>
        /// A button pressed through PressKey is true for one frame in both GetButton and
        /// GetButtonDown, and a name never pressed gives false; in Unity GetButton stays true while
        /// the button is held, and a name not set up in the Input Manager throws.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetMouseButton(int button) { return mouse.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return mouse.Contains(button) && !lastMouse.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return !mouse.Contains(button) && lastMouse.Contains(button); }

        static KeyCode Parse(string key)
        {
            if (key.Length == 1 && char.IsLetter(key[0])) return (KeyCode)Enum.Parse(typeof(KeyCode), key.ToUpperInvariant());
            switch (key.ToLowerInvariant())
            {
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "return": case "enter": return KeyCode.Return;
                case "left shift": return KeyCode.LeftShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            // A digit string such as "1" parses here as the enum value 1 rather than Alpha1, the
            // key Unity means by that name.
            return (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
        }

        // ---------- for the host ----------
        /// <summary>Presses a key (a KeyCode name, or a button name such as "BButton") for the next frame.</summary>
        public static void PressKey(string name)
        {
            if (Enum.TryParse(name, true, out KeyCode k)) nextKeys.Add(k); else nextButtons.Add(name);
        }
        /// <summary>Holds a key down from the next frame (down true), or lets it go (down false).</summary>
        public static void HoldKey(KeyCode k, bool down) { if (down) held.Add(k); else held.Remove(k); }
        public static void HoldMouse(int button, bool down) { if (down) heldMouse.Add(button); else heldMouse.Remove(button); }
        public static void SetMousePosition(Vector3 position) { nextMousePosition = position; }
        public static void PressMouse(int button) { nextMouse.Add(button); }

        internal static void BeginFrame()
        {
            lastKeys.Clear(); lastKeys.UnionWith(keys);
            keys.Clear(); keys.UnionWith(nextKeys); keys.UnionWith(held); nextKeys.Clear();
            buttons.Clear(); buttons.UnionWith(nextButtons); nextButtons.Clear();
            lastMouse.Clear(); lastMouse.UnionWith(mouse);
            mouse.Clear(); mouse.UnionWith(nextMouse); mouse.UnionWith(heldMouse); nextMouse.Clear();
            mousePosition = nextMousePosition;
        }

        /// <summary>A click that starts this frame reaches the collider under the mouse as OnMouseDown; pointer events follow (MouseEvents).</summary>
        internal static void DispatchMouse() { MouseEvents.Dispatch(); }

        /// <summary>Lets go of held keys and buttons and puts the mouse back at the corner.</summary>
        internal static void ReleaseAll()
        {
            held.Clear(); heldMouse.Clear();
            nextMousePosition = mousePosition = Vector3.zero;
        }

        internal static void ResetAll()
        {
            nextKeys.Clear(); keys.Clear(); lastKeys.Clear(); nextButtons.Clear(); buttons.Clear();
            nextMouse.Clear(); mouse.Clear(); lastMouse.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Comma = 44, Period = 46,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightCommand = 309, LeftCommand = 310,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
