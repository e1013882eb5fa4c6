// dotnet run --project player: starts the game and reads the lines that stand in for the touch screen
// and the device keys (see README).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Runs the game from standard input, one command a line, until "quit" or the end of input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The prefs file defaults to PlayerPrefs.txt beside the built program unless
            // PLUSOUMOINS_PREFS names another path.
            string prefs = Environment.GetEnvironmentVariable("PLUSOUMOINS_PREFS") ?? System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
            // Another tablet than the engine's: "model;width;height" (pixels).
            string device = Environment.GetEnvironmentVariable("PLUSOUMOINS_DEVICE");
            // The tablet delegate exists only when PLUSOUMOINS_DEVICE is set: "Tab;1280;800" gives
            // Game.Tablet("Tab", 1280, 800). A value without three parts, or with non-numeric
            // sizes, throws from the delegate.
            Game game = new Game(prefs, Environment.TickCount, device == null ? (Action)null : delegate
            {
                string[] parts = device.Split(';');
                Game.Tablet(parts[0], int.Parse(parts[1]), int.Parse(parts[2]));
            });
            // Lines heard while the game started are printed, then cleared so the loop does not
            // print them again.
            foreach (string line in game.Heard)
            {
                Console.WriteLine(line);
            }
            game.Heard.Clear();
            string input;
            while ((input = Console.ReadLine()) != null)
            {
                // Words are split on spaces with empty entries dropped, so "  wait   0.5 " gives
                // ["wait", "0.5"], and a blank line gives nothing and is skipped.
                string[] words = input.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                // A missing word (IndexOutOfRangeException) or an unparsable number
                // (FormatException) is reported after "! " and the loop carries on.
                try
                {
                    Commands.Run(game, words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                // Heard lines are printed even when the command threw, since the game may have
                // spoken before failing.
                foreach (string line in game.Heard)
                {
                    Console.WriteLine(line);
                }
                game.Heard.Clear();
            }
        }
    }

    /// <summary>
    /// Maps a line's first word to one Game call, parsing the remaining words as its arguments.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// The invariant culture makes "0.5" parse the same on any machine locale.
        /// </summary>
        private static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        public static void Run(Game game, string[] w)
        {
            switch (w[0])
            {
                case "wait":
                    game.Wait(F(w[1]));
                    break;
                case "touch":
                    // Words after "touch" are read as x y pairs, and an odd last number is
                    // dropped: "touch 1 2 3" gives (4-1)/2 = 1 point, (1,2).
                    Vector2[] points = new Vector2[(w.Length - 1) / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        points[i] = new Vector2(F(w[1 + 2 * i]), F(w[2 + 2 * i]));
                    }
                    game.Touch(points);
                    break;
                case "lift":
                    game.Lift();
                    break;
                case "show":
                    foreach (string seen in game.Show())
                    {
                        Console.WriteLine(seen);
                    }
                    break;
                case "click":
                    if (!game.Click(w[1]))
                    {
                        Console.WriteLine("! " + w[1] + " is hidden or takes no touch");
                    }
                    break;
                case "press":
                    game.Press(w[1]);
                    break;
                case "release":
                    game.Release(w[1]);
                    break;
                case "drag":
                    game.Drag(w[1], F(w[2]), F(w[3]));
                    break;
                case "slide":
                    game.Slide(w[1], F(w[2]));
                    break;
                case "type":
                    // Words after the target are rejoined with single spaces, so "type Name a b"
                    // types "a b", and "type Name" types an empty string.
                    game.Type(w[1], string.Join(" ", w, 2, w.Length - 2));
                    break;
                case "ok":
                    game.Ok();
                    break;
                case "web":
                case "key":
                    // Both web commands first need a shown page, so "key" without one prints the
                    // notice and does not parse its number.
                    if (Game.ShownWebView() == null)
                    {
                        Console.WriteLine("! no page is shown");
                    }
                    else if (w[0] == "web")
                    {
                        game.Web(w[1]);
                    }
                    else
                    {
                        game.Key(int.Parse(w[1]));
                    }
                    break;
                case "escape":
                    game.Escape();
                    break;
                default:
                    // Thrown here and caught by Main, which prints the message.
                    throw new ArgumentException("unknown line: " + w[0]);
            }
        }
    }
}
