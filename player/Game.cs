// The start of the game: does Unity's part and no more. It builds the scene (Scene.cs), runs frames at
// 30 per second of simulated time and turns the lines of the player (or a test's calls) into touches and keys.
using System;
using System.Collections.Generic;
using Selbenix.Framework;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Test driver for the game. Every public action ends with at least one Step, so its effects
    /// are visible as soon as the call returns.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// One frame is 1/30 s, about 0.0333 s of simulated time.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>
        /// Collects every line written to Engine.Output since this game was built, in order.
        /// </summary>
        public readonly List<string> Heard = new List<string>();

        /// <summary>Starts the game on a fresh engine, with the PlayerPrefs kept in prefsPath; tablet, when given,
        /// sets another tablet (SystemInfo.deviceModel, Screen) before the scene is built.</summary>
        public Game(string prefsPath, int seed, Action tablet = null)
        {
            // The reset comes first so that the tablet's SystemInfo and Screen values are set on
            // the fresh engine.
            Engine.Reset();
            if (tablet != null)
            {
                tablet();
            }
            OpenIABEventManager.Reset();
            // This must stay after the tablet call, because it copies the screen size the tablet
            // set.
            DisplayMetricsAndroid.WidthPixels = Screen.width;
            DisplayMetricsAndroid.HeightPixels = Screen.height;
            // Subscribed before Scene.Build, so lines written while the scene loads are heard too.
            Engine.Output += delegate(string line) { Heard.Add(line); };
            // Seeded before the build, so random draws made while building repeat for the same
            // seed.
            UnityEngine.Random.InitState(seed);
            PlayerPrefs.UseFile(prefsPath);
            Engine.BeginLoad();
            Scene.Build();
            Engine.EndLoad();
            // One frame runs before the constructor returns.
            Step();
        }

        /// <summary>Another tablet: its model (SystemInfo.deviceModel) and its screen in pixels.</summary>
        public static void Tablet(string model, int width, int height)
        {
            SystemInfo.deviceModel = model;
            Screen.width = width;
            Screen.height = height;
        }

        public void Step()
        {
            Engine.Step(FrameTime);
        }

        public void Wait(float seconds)
        {
            // The 0.0001 margin absorbs float drift from adding FrameTime. Wait(1f) runs 30
            // frames, not 31. Time rounds up to whole frames: Wait(0.05f) runs 2 frames, and
            // Wait(0) runs none.
            for (float t = 0f; t < seconds - 0.0001f; t += FrameTime)
            {
                Step();
            }
        }

        /// <summary>Puts fingers (or a piece's three feet) on the screen at these pixel positions and runs a frame.</summary>
        public void Touch(params Vector2[] positions)
        {
            // Lift already runs a frame. The extra Step means the new fingers go down after a
            // frame with none on the screen. Finger ids are the array indices.
            Lift();
            Step();
            for (int i = 0; i < positions.Length; i++)
            {
                Input.SetTouch(i, positions[i]);
            }
            Step();
        }

        public void Lift()
        {
            Input.LiftAll();
            Step();
        }

        /// <summary>A finger goes down on the object, as NGUI's event camera sees it.</summary>
        public void Press(string name)
        {
            UICamera.Press(Find(name));
            Step();
        }

        public void Release(string name)
        {
            UICamera.Release(Find(name), true);
            Step();
        }

        /// <summary>Press and release on the object; false when it is hidden or takes no touch.</summary>
        public bool Click(string name)
        {
            GameObject go = Find(name);
            // Release happens only when the press was taken. The final Step runs either way, so a
            // refused click still costs one frame.
            bool taken = UICamera.Press(go);
            if (taken)
            {
                Step();
                UICamera.Release(go, true);
            }
            Step();
            return taken;
        }

        /// <summary>Press, drag by (dx, dy) pixels over a few frames, release.</summary>
        public void Drag(string name, float dx, float dy)
        {
            GameObject go = Find(name);
            // When the press is refused, no frame runs and nothing moves.
            if (!UICamera.Press(go))
            {
                return;
            }
            // Finger 0 is parked at the screen centre for the whole drag.
            Input.SetTouch(0, new Vector2(Screen.width / 2f, Screen.height / 2f));
            Step();
            // No axis moves more than 10 pixels per frame. For dx 35 and dy -5 this gives
            // ceil(3.5) = 4 frames of (8.75, -1.25). A zero drag still takes one frame.
            int steps = Mathf.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 10f));
            for (int i = 0; i < steps; i++)
            {
                UICamera.Drag(go, new Vector2(dx / steps, dy / steps));
                Step();
            }
            UICamera.Release(go, false);
            Input.LiftAll();
            Step();
        }

        public void Slide(string name, float value)
        {
            Find(name).GetComponent<UISlider>().value = value;
            Step();
        }

        public void Type(string name, string text)
        {
            Find(name).GetComponent<UIInput>().text = text;
            Step();
        }

        /// <summary>The OK button of the pop-up.</summary>
        public void Ok()
        {
            GUI.PressButton("OK");
            Step();
            Step();
        }

        /// <summary>The device's back key (Escape) for one frame.</summary>
        public void Escape()
        {
            // Escape is held for exactly one frame, then released over a second frame.
            Input.PressKey(KeyCode.Escape);
            Step();
            Input.ReleaseKey(KeyCode.Escape);
            Step();
        }

        public static UniWebView ShownWebView()
        {
            // Returns the first shown view, or null when none is shown. Web and Key then throw a
            // NullReferenceException.
            foreach (UniWebView view in UnityEngine.Object.FindObjectsOfType<UniWebView>())
            {
                if (view.Shown)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>The shown web view's page follows a uniwebview://PATH?ARGS link.</summary>
        public void Web(string pathAndArgs)
        {
            ShownWebView().ReportMessage("uniwebview://" + pathAndArgs);
            Step();
        }

        public void Key(int code)
        {
            ShownWebView().ReportKeyCode(code);
            Step();
        }

        /// <summary>The shown panel.</summary>
        public static string Panel()
        {
            // Returns the first active panel in m_panels order, or null. Show then prints "panel:
            // " with nothing after it.
            foreach (GameObject panel in UnityEngine.Object.FindObjectOfType<PanelManager>().m_panels)
            {
                if (panel.activeSelf)
                {
                    return panel.name;
                }
            }
            return null;
        }

        /// <summary>What is on the screen: the shown panel, visible labels and sprites, the pop-up, the web view.</summary>
        public List<string> Show()
        {
            List<string> seen = new List<string>();
            seen.Add("panel: " + Panel());
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                UILabel label = go.GetComponent<UILabel>();
                // A label counts only when its object is active in the hierarchy, it is enabled,
                // its alpha is above 0 and its text is not empty.
                if (label != null && label.enabled && label.color.a > 0f && label.text != string.Empty)
                {
                    seen.Add("label " + Path(go) + ": " + label.text);
                }
                UISprite sprite = go.GetComponent<UISprite>();
                if (sprite != null && sprite.enabled && sprite.color.a > 0f && sprite.atlas != null)
                {
                    seen.Add("sprite " + Path(go) + ": " + sprite.spriteName);
                }
            }
            foreach (string text in GUI.Shown)
            {
                seen.Add("popup: " + text);
            }
            UniWebView web = ShownWebView();
            if (web != null)
            {
                seen.Add("webview: " + web.url);
            }
            return seen;
        }

        /// <summary>
        /// A name matches an object's own name, its full path, or the tail of its path after a '/'.
        /// The first active match wins. When no match is active, the first match in AllObjects
        /// order is used. Throws ArgumentException when nothing matches.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (GameObject go in Engine.AllObjects())
            {
                string path = Path(go);
                if (go.name == name || path == name || path.EndsWith("/" + name))
                {
                    if (found == null || go.activeInHierarchy && !found.activeInHierarchy)
                    {
                        found = go;
                    }
                }
            }
            if (found == null)
            {
                throw new ArgumentException("no object named " + name);
            }
            return found;
        }

        /// <summary>
        /// Names from the root down, joined by '/', such as "Root/Panel/OK".
        /// </summary>
        public static string Path(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
        }
    }
}
