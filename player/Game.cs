// The start of the game: does Unity's part and no more. It builds the scene (Scene.cs), runs frames at
// 30 per second of simulated time and turns the lines of the player (or a test's calls) into touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player
{
    public class Game
    {
        public const float FrameTime = 1f / 30f;

        public readonly List<string> Heard = new List<string>();

        /// <summary>Starts the game on a fresh engine, with the PlayerPrefs kept in prefsPath.</summary>
        public Game(string prefsPath, int seed)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            Engine.Output += delegate(string line) { Heard.Add(line); };
            UnityEngine.Random.InitState(seed);
            PlayerPrefs.UseFile(prefsPath);
            Engine.BeginLoad();
            Scene.Build();
            Engine.EndLoad();
            Step();
        }

        public void Step()
        {
            Engine.Step(FrameTime);
        }

        public void Wait(float seconds)
        {
            for (float t = 0f; t < seconds - 0.0001f; t += FrameTime)
            {
                Step();
            }
        }

        /// <summary>Puts fingers (or a piece's three feet) on the screen at these pixel positions and runs a frame.</summary>
        public void Touch(params Vector2[] positions)
        {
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

        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name == name || Path(go) == name || Path(go).EndsWith("/" + name))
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

        public static string Path(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
        }
    }
}
