// Stand-in for the Unity engine's input and platform services, set by the host: buttons, the
// mouse, touches, the platform, and PlayerPrefs kept in memory.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        /// <summary>Host: holds or releases a button from the next frame on.</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed) { held.Add(buttonName); } else { held.Remove(buttonName); }
        }

        /// <summary>Host: the touches of the next frames.</summary>
        public static void SetTouches(params Touch[] current) => touches = current;

        internal static void BeginFrame()
        {
            down = new HashSet<string>(held.Except(previous));
            up = new HashSet<string>(previous.Except(held));
            previous = new HashSet<string>(held);
        }

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            down.Clear();
            up.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            Application.platform = RuntimePlatform.WindowsEditor;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded here, so there is nothing to free.</summary>
        public static void UnloadUnusedAssets() { }
    }
}
