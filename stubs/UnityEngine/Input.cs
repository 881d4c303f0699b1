// Stand-in for Unity's Input (keys, mouse and touches the host sets through EngineHost) and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool pendingMouse;
        static bool mouseHeld, mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pendingKeys);
            pendingKeys.Clear();
            mouseDown = pendingMouse && !mouseHeld;
            mouseHeld = pendingMouse;
        }

        internal static void Reset()
        {
            pendingKeys.Clear(); down.Clear();
            pendingMouse = mouseHeld = mouseDown = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 is tracked here, so any other button gives false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width, height and dpi are settable here and start at fixed values; in Unity,
        /// Screen.width, height and dpi are read-only.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }
}
