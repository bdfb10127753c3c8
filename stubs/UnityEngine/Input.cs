// Stand-in for Unity's Input, Screen and Application: the console host sets what Input reports
// each frame; the screen is a 1080 x 1920 phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Ended = 3 }

    public enum KeyCode { UpArrow = 273, DownArrow = 274 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] currentTouches = new Touch[0];
        internal static bool mouseDown;
        internal static Vector3 mouse;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Touch[] touches => currentTouches;
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        internal static void Clear()
        {
            currentTouches = new Touch[0];
            mouseDown = false;
            keys.Clear();
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string identifier = "com.example.pipe";
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) => Console.WriteLine("url: " + url);
    }
}
