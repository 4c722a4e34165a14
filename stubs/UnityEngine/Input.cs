// Stand-in for Unity's Input (headless engine stand-in, see README): no device; the host or a test presses keys and buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] mouseButtons = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            // Always 0 here, so no touch is ever reported, unlike Unity on a touch screen.
            get { return 0; }
        }

        // Headless control: GetKeyDown(key) is true during the next Step only.
        public static void PressKeyDown(KeyCode key)
        {
            pressed.Add(key);
        }

        // Headless control: holds (or releases) a mouse button at a screen position.
        public static void SetMouseButton(int button, bool held, Vector3 position)
        {
            mouseButtons[button] = held;
            mousePosition = position;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons[button];
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds: there are no touches.");
        }

        internal static void BeginFrame()
        {
            keysDown.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
        }

        internal static void Clear()
        {
            pressed.Clear();
            keysDown.Clear();
            Array.Clear(mouseButtons, 0, mouseButtons.Length);
            mousePosition = Vector3.zero;
        }
    }
}
