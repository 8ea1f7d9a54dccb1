// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode and TouchScreenKeyboard (Unity engine): plain .NET
// replacement so the game's scripts run off-engine. The host sets the mouse, touches and keys through the Set*/Tap
// calls; a press is seen as "Down" during the next Engine.Frame().
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, P = 112 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3], release = new bool[3];
        static readonly HashSet<string> keys = new HashSet<string>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKey(string name) { return keys.Contains(name.ToLowerInvariant()); }
        public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
        // "Fire1" is the left mouse button (or a held key of that name).
        public static bool GetButton(string buttonName) { return (buttonName == "Fire1" && held[0]) || GetKey(buttonName); }

        // ---- host side ----
        public static void SetMouse(Vector3 position) { mousePosition = position; }
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            if (pressed) down[button] = true; else up[button] = true;
        }
        // Moves the mouse there and clicks: down during the next frame, up during the one after.
        public static void Tap(Vector3 position)
        {
            SetMouse(position);
            SetMouseButton(0, true);
            release[0] = true;
        }
        public static void SetTouches(params Touch[] list) { touchList = list ?? new Touch[0]; }
        public static void SetKey(string name, bool pressed) { if (pressed) keys.Add(name.ToLowerInvariant()); else keys.Remove(name.ToLowerInvariant()); }
        public static void SetKey(KeyCode key, bool pressed) { SetKey(key.ToString(), pressed); }

        internal static void EndFrame()
        {
            for (int b = 0; b < 3; b++)
            {
                bool wasDown = down[b];
                down[b] = up[b] = false;
                if (release[b] && wasDown) { release[b] = false; SetMouseButton(b, false); }
            }
        }

        internal static void Reset()
        {
            for (int b = 0; b < 3; b++) held[b] = down[b] = up[b] = release[b] = false;
            keys.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; multiTouchEnabled = true;
        }
    }

    public enum TouchScreenKeyboardType { Default }

    // The on-screen keyboard: Open records it in lastOpened; the host types by setting text and done.
    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool done { get; set; }
        public static TouchScreenKeyboard lastOpened { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            return lastOpened = new TouchScreenKeyboard { text = text };
        }
    }
}
