// Stand-in for Unity's built-in components: audio (a played clip is printed, as a person would hear it),
// Animation with named clips and animation events, Camera (orthographic), BoxCollider, IMGUI and UnityEngine.UI.Image.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool m_playing;
        private float m_startTime;

        public bool isPlaying
        {
            get
            {
                if (!m_playing || clip == null)
                {
                    return false;
                }
                return loop || Time.time < m_startTime + clip.length;
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_playing = true;
            m_startTime = Time.time;
            Engine.Print("[sound] " + clip.name + (loop ? " (loop)" : string.Empty));
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Engine.Print("[sound stopped] " + clip.name);
            }
            m_playing = false;
        }

        /// <summary>
        /// In Unity, Pause keeps the playback position for UnPause. This stub just stops, so a
        /// later Play starts the clip again from the beginning.
        /// </summary>
        public void Pause()
        {
            if (isPlaying)
            {
                Engine.Print("[sound paused] " + clip.name);
            }
            m_playing = false;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimationClip()
        {
        }

        /// <summary>A clip of the given length; each (time, handler) pair becomes an animation event.</summary>
        public AnimationClip(string name, float length, params object[] events)
        {
            this.name = name;
            this.length = length;
            for (int i = 0; i + 1 < events.Length; i += 2)
            {
                AnimationEvent e = new AnimationEvent();
                e.time = Convert.ToSingle(events[i]);
                e.functionName = (string)events[i + 1];
                this.events.Add(e);
            }
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        private AnimationClip m_playing;
        private float m_elapsed;

        public bool isPlaying
        {
            get { return m_playing != null; }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip found;
            return m_clips.TryGetValue(name, out found) ? found : null;
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            m_clips[newName] = newClip;
            if (clip == null)
            {
                clip = newClip;
            }
        }

        public bool Play()
        {
            return Start(clip);
        }

        public bool Play(string animation)
        {
            return Start(GetClip(animation));
        }

        private bool Start(AnimationClip toPlay)
        {
            if (toPlay == null)
            {
                return false;
            }
            m_playing = toPlay;
            m_elapsed = 0f;
            return true;
        }

        public void Stop()
        {
            m_playing = null;
        }

        internal static void StepAll(List<Component> frame, float deltaTime)
        {
            foreach (Component c in frame)
            {
                Animation a = c as Animation;
                if (a != null && a.m_playing != null && a.enabled && !a.m_destroyed && a.gameObject.activeInHierarchy)
                {
                    a.Advance(deltaTime);
                }
            }
        }

        private void Advance(float deltaTime)
        {
            AnimationClip playing = m_playing;
            float before = m_elapsed;
            m_elapsed += deltaTime;
            foreach (AnimationEvent e in playing.events.ToArray())
            {
                if (e.time >= before && (e.time < m_elapsed || (e.time <= m_elapsed && e.time >= playing.length)) && m_playing == playing)
                {
                    gameObject.SendMessage(e.functionName, null);
                }
            }
            if (m_playing == playing && m_elapsed >= playing.length)
            {
                m_playing = null;
            }
        }
    }

    public class Collider : Behaviour
    {
    }

    /// <summary>
    /// This is empty here, unlike Unity's BoxCollider, which has size and center.
    /// </summary>
    public class BoxCollider : Collider
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        private float PixelsPerUnit
        {
            get { return Screen.height / (2f * orthographicSize); }
        }

        /// <summary>
        /// This assumes an orthographic camera and ignores rotation, scale and viewport. Unity's
        /// Camera also handles perspective projection and a rotated transform.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit + c.x, (position.y - Screen.height / 2f) / PixelsPerUnit + c.y, position.z);
        }
    }

    public class GUIStyle
    {
        public string name;

        public static implicit operator GUIStyle(string name)
        {
            GUIStyle style = new GUIStyle();
            style.name = name;
            return style;
        }
    }

    public class GUISkin : Object
    {
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin;
        private static List<string> s_shown = new List<string>();
        private static List<string> s_drawing = new List<string>();
        private static string s_pressed;

        internal static void Reset()
        {
            skin = null;
            s_shown = new List<string>();
            s_drawing = new List<string>();
            s_pressed = null;
        }

        /// <summary>What the last frame's OnGUI calls showed: window titles, labels and buttons.</summary>
        public static IList<string> Shown
        {
            get { return s_shown; }
        }

        /// <summary>The next GUI.Button with this text reports a press, once; a press that no button of the
        /// frame took is dropped at its end, as a touch on nothing would be.</summary>
        public static void PressButton(string text)
        {
            s_pressed = text;
        }

        internal static void BeginFrame()
        {
            s_drawing = new List<string>();
        }

        internal static void EndFrame()
        {
            s_shown = s_drawing;
            s_pressed = null;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                s_drawing.Add(text);
            }
            func(id);
            return clientRect;
        }

        public static void Label(Rect position, string text)
        {
            s_drawing.Add(text);
        }

        /// <summary>
        /// The style and position are ignored, and only the text is recorded in Shown, where Unity
        /// would draw it on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            s_drawing.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            s_drawing.Add("[" + text + "]");
            if (s_pressed == text)
            {
                s_pressed = null;
                return true;
            }
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// This has no members here, unlike UnityEngine.UI.Image, which has a sprite, a color and the
    /// rest of Unity's Graphic members.
    /// </summary>
    public class Image : MonoBehaviour
    {
    }
}
