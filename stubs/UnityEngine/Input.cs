// Stand-in for Unity's input, time, screen, device and application classes. The player sets the
// touches, keys, screen and device; time is advanced by Engine.Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static Dictionary<int, Vector2> s_fingers = new Dictionary<int, Vector2>();
        private static List<Touch> s_touches = new List<Touch>();
        private static HashSet<int> s_ended = new HashSet<int>();
        private static HashSet<int> s_began = new HashSet<int>();
        private static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        internal static void Reset()
        {
            s_fingers = new Dictionary<int, Vector2>();
            s_touches = new List<Touch>();
            s_ended = new HashSet<int>();
            s_began = new HashSet<int>();
            s_keys = new HashSet<KeyCode>();
        }

        /// <summary>Puts a finger (or a piece's foot) on the screen, or moves it, in pixels from the bottom left.</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            if (!s_fingers.ContainsKey(fingerId))
            {
                s_began.Add(fingerId);
            }
            s_fingers[fingerId] = position;
        }

        /// <summary>Lifts a finger: it is seen as Ended during the next frame, then gone.</summary>
        public static void LiftTouch(int fingerId)
        {
            if (s_fingers.ContainsKey(fingerId))
            {
                s_ended.Add(fingerId);
            }
        }

        public static void LiftAll()
        {
            foreach (int id in s_fingers.Keys)
            {
                s_ended.Add(id);
            }
        }

        /// <summary>Holds a key down until ReleaseKey.</summary>
        public static void PressKey(KeyCode key)
        {
            s_keys.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            s_keys.Remove(key);
        }

        internal static void BeginFrame()
        {
            s_touches = new List<Touch>();
            foreach (KeyValuePair<int, Vector2> finger in s_fingers)
            {
                Touch t = new Touch();
                t.fingerId = finger.Key;
                t.position = finger.Value;
                // A finger that moved still reads as Stationary in this stub, since no touch is
                // ever given Moved, unlike Unity, which reports Moved when the position changes.
                t.phase = s_ended.Contains(finger.Key) ? TouchPhase.Ended : s_began.Contains(finger.Key) ? TouchPhase.Began : TouchPhase.Stationary;
                s_touches.Add(t);
            }
            s_began.Clear();
        }

        internal static void EndFrame()
        {
            foreach (int id in s_ended)
            {
                if (!s_began.Contains(id))
                {
                    s_fingers.Remove(id);
                }
            }
            s_ended.Clear();
        }

        public static int touchCount
        {
            get { return s_touches.Count; }
        }

        public static Touch[] touches
        {
            get { return s_touches.ToArray(); }
        }

        public static bool GetKey(KeyCode key)
        {
            return s_keys.Contains(key);
        }
    }

    public static class Time
    {
        internal static float s_time;
        internal static float s_deltaTime;

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        /// <summary>
        /// fixedTime equals time here, whereas in Unity it is the start time of the latest fixed
        /// step.
        /// </summary>
        public static float fixedTime { get { return s_time; } }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 800;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        public static string deviceModel = "samsung SM-T530";
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always Android in this stub, whereas Unity gives the platform actually running.
            get { return RuntimePlatform.Android; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, whereas Unity opens it.
            Engine.Print("[url] " + url);
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }

    public static class Debug
    {
        public static bool s_verbose;

        public static void Log(object message)
        {
            // Logs only when s_verbose is set, unlike Unity, which logs every message.
            if (s_verbose)
            {
                Engine.Print("[log] " + message);
            }
        }

        public static void LogError(object message)
        {
            Engine.Print("[error] " + message);
        }
    }
}
