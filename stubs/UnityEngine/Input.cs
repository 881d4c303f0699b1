// Stand-in for Unity's Input (keys, mouse and touches the host sets through EngineHost) and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
        F1 = 282, LeftShift = 304, LeftControl = 306, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool pendingMouse;
        static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported => false;
        public static bool anyKey => down.Count > 0 || mouseHeld;
        public static bool anyKeyDown => down.Count > 0 || mouseDown;

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pendingKeys);
            pendingKeys.Clear();
            mouseDown = pendingMouse && !mouseHeld;
            mouseUp = !pendingMouse && mouseHeld;
            mouseHeld = pendingMouse;
        }

        internal static void Reset()
        {
            pendingKeys.Clear(); down.Clear();
            pendingMouse = mouseHeld = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static float GetAxis(string axisName) => 0f;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }
}
