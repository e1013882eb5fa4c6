using System;
using System.Collections.Generic;
using System.IO;
using Player;
using Selbenix.Framework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PlusOuMoins.Tests
{
    /// <summary>Starts the player's scene on a fresh PlayerPrefs file and a seeded Random.</summary>
    public static class Play
    {
        public const float MmPerPixel = 0.135f;

        public static Game NewGame(int seed = 1)
        {
            return new Game(NewPrefsFile(), seed);
        }

        public static string NewPrefsFile()
        {
            // A new file name on each call, so no two games share PlayerPrefs.
            return Path.Combine(Path.GetTempPath(), "plusoumoins-" + Guid.NewGuid().ToString("N") + ".txt");
        }

        /// <summary>Behind the purchase check: the store stand-in is told the product is bought, the game buys it,
        /// and the game is started again (it opens Menu).</summary>
        public static Game UnlockedGame(int seed = 1, string prefs = null)
        {
            prefs = prefs ?? NewPrefsFile();
            Game game = new Game(prefs, seed);
            // Marked as bought before BuyFullVersion so the purchase goes through. The Step lets
            // it finish before the game restarts on the same file.
            OnePF.OpenIAB.TestMarkBought(StoreManager.FULL_VERSION_SKU);
            StoreManager.BuyFullVersion();
            game.Step();
            game = new Game(prefs, seed);
            game.Wait(1);
            return game;
        }

        /// <summary>Behind the parental gate: dials the code it shows on its rolls and validates.</summary>
        public static void PassGate(Game game)
        {
            DialGate(game, Game.Find("ParentalGate/LockPanel/Code").GetComponent<UILabel>().text);
            game.Click("ParentalGate/LockPanel/Validate");
        }

        public static void DialGate(Game game, string code)
        {
            for (int r = 0; r < code.Length; r++)
            {
                // Choice n rests at -n * Step, so the digit 3 is dragged by -3 * Step. The wait
                // lets each roll settle before the next one.
                game.Drag("ParentalGate/LockPanel/Roll" + (r + 1), 0, -(code[r] - '0') * (ParentalGate.ChoiceLength + ParentalGate.SpaceLength));
                game.Wait(1);
            }
        }

        /// <summary>The three feet of a digit's piece, as Config.createPiece() describes it, its base's left foot at (x, y).</summary>
        public static Vector2[] PieceFeet(int digit, float x, float y)
        {
            Piece model = new Config().createPiece()[digit];
            // 26 mm of base at 0.135 mm per pixel is about 192.6 px.
            float basePx = 26f / MmPerPixel;
            Vector2 a = new Vector2(x, y);
            Vector2 b = new Vector2(x + basePx, y);
            Vector2 center = new Vector2(x + basePx / 2f, y);
            double angle = model.theta * Math.PI / 180.0;
            float rhoPx = (float)model.rho / MmPerPixel;
            // The third foot is rho mm from the base's middle, at theta degrees from the base.
            Vector2 c = center + new Vector2((float)Math.Cos(angle) * rhoPx, (float)Math.Sin(angle) * rhoPx);
            return new Vector2[] { a, b, c };
        }

        /// <summary>Drags an object (a drawer's piece, a ball) so that it is read at the screen point.</summary>
        public static void Drop(Game game, string name, Vector2 at)
        {
            GameObject go = Game.Find(name);
            Vector3 from = UnityEngine.Object.FindObjectOfType<Camera>().WorldToScreenPoint(go.transform.position);
            // The target is lowered by half the object's y scale, so the object ends that far
            // below the given point.
            game.Drag(name, at.x - from.x, at.y - from.y - go.transform.localScale.y / 2f);
            game.Wait(0.5f);
        }

        /// <summary>A physical piece put down with its centre at the point, then lifted.</summary>
        public static void Put(Game game, int digit, Vector2 at)
        {
            Vector2[] feet = Play.PieceFeet(digit, 0, 0);
            // Moves the triangle so that its centroid, the mean of the three feet, falls on the
            // point.
            Vector2 shift = at - (feet[0] + feet[1] + feet[2]) / 3f;
            game.Touch(feet[0] + shift, feet[1] + shift, feet[2] + shift);
            game.Wait(0.5f);
            game.Lift();
        }

        public static bool WaitFor(Game game, string heard, float seconds)
        {
            // Polls in 0.1 s steps. The result is false if the line was not heard within the given
            // time.
            for (float t = 0; t < seconds && !game.Heard.Contains(heard); t += 0.1f)
            {
                game.Wait(0.1f);
            }
            return game.Heard.Contains(heard);
        }

        public static string Text(string name)
        {
            return Game.Find(name).GetComponent<UILabel>().text;
        }

        public static bool Shown(Game game, string line)
        {
            foreach (string seen in game.Show())
            {
                // EndsWith lets callers give the line without its leading kind and path.
                if (seen.EndsWith(line))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether the background music is heard.</summary>
        public static bool MusicPlaying()
        {
            AudioClip clip = Selbenix.Framework.Audio.SoundPlayer.GetCurrentBackgroundClip();
            foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            {
                // Only a looping source playing the current background clip counts, and the first
                // such source decides.
                if (source.clip == clip && source.loop)
                {
                    return source.isPlaying;
                }
            }
            return false;
        }

        public static GameObject FindObject(string name)
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static List<int> FoundDigits()
        {
            List<int> digits = new List<int>();
            foreach (Piece p in UnityEngine.Object.FindObjectOfType<GameController2>().GetFoundPieces())
            {
                digits.Add(p.id);
            }
            return digits;
        }
    }
}
