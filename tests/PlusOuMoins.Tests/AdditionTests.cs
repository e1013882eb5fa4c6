/*
 * These tests drive the addition activity in its free and two challenge modes by dropping drawer
 * pieces, physical pieces and balls on screen zones, then read the result back from labels, shown
 * sprites and the sounds recorded in game.Heard. Every test opens the activity through Addition,
 * which writes the range and doubles settings to PlayerPrefs before the activity button is
 * clicked. Left and Answer rebuild numbers from the ten and unit labels. Timing goes through
 * game.Wait and WaitFor, and the order of sounds is checked as the trace of each step.
 */
using Player;
using Selbenix.Framework;
using UnityEngine;
using Xunit;
using static PlusOuMoins.Tests.Play;

namespace PlusOuMoins.Tests
{
    /// <summary>The addition activity, behind the purchase check, on the player's 1280x800 screen.</summary>
    public class AdditionTests
    {
        /// <summary>
        /// Screen points where drops land: the left and right operand zones, then the answer's ten
        /// and unit zones. They fit the 1280x800 screen named on the class.
        /// </summary>
        private static readonly Vector2 LeftZone = new Vector2(250, 520);
        private static readonly Vector2 RightZone = new Vector2(640, 520);
        private static readonly Vector2 TenZone = new Vector2(840, 520);
        private static readonly Vector2 UnitZone = new Vector2(1100, 520);
        /// <summary>
        /// The left operand's ball area, where Challenge2 drops a ball taken from the answer.
        /// </summary>
        private static readonly Vector2 LeftBallZone = new Vector2(220, 200);

        /// <summary>
        /// The settings are written before the click that opens the activity, so the activity
        /// starts with them. min and max bound the sum, as
        /// QuestionsStayInTheSettingsRangeAndDoublesAreEqual checks. The test then has one second
        /// of waiting before it acts.
        /// </summary>
        private static Game Addition(int seed, int min, int max, bool doubles)
        {
            Game game = Play.UnlockedGame(seed);
            PlayerPrefs.SetInt("activityAdditionMinRange", min);
            PlayerPrefs.SetInt("activityAdditionMaxRange", max);
            PlayerPrefs.SetInt("settingsPlayingWithDoubleActive", doubles ? 1 : 0);
            game.Click("Menu/AdditionButton");
            game.Wait(1);
            return game;
        }

        /// <summary>
        /// A ten label of "1" adds 10 and any other text adds 0, so "1" and "7" give 17. An empty
        /// unit label makes int.Parse throw.
        /// </summary>
        private static int Left()
        {
            return (Text("LeftLabels/TenLabel") == "1" ? 10 : 0) + int.Parse(Text("LeftLabels/UnitLabel"));
        }

        /// <summary>
        /// The two labels are joined before parsing: "1" and "2" give 12, and an empty ten label
        /// with "8" gives 8. Two empty labels make int.Parse throw.
        /// </summary>
        private static int Answer()
        {
            return int.Parse(Text("AnswerLabels/TenLabel") + Text("AnswerLabels/UnitLabel"));
        }

        [Fact]
        public void FreeModeAddsADrawerPieceAndAPhysicalPieceThenStartsAgain()
        {
            Game game = Addition(1, 1, 19, false);
            Drop(game, "Drawer/Piece7", LeftZone);
            Assert.Equal("7", Text("LeftLabels/UnitLabel"));
            Assert.Contains("[sound] 7", game.Heard);
            Assert.True(Shown(game, "LeftBalls/Reverse/Container/Ball6/Pearl: perle"));
            // Heard is cleared here so that GetRange(0, 3) below starts at the first sound after
            // the right operand is put.
            game.Heard.Clear();
            Put(game, 5, RightZone);
            Assert.Equal("5", Text("RightLabels/Label"));
            Assert.True(WaitFor(game, "[sound] 12", 10));
            // The right operand's sounds come first and in this order; only then are the equals
            // sound and the sum 7 + 5 = 12 heard.
            Assert.Equal(new string[] { "[sound] more_sound", "[sound] 5", "[sound] pop" }, game.Heard.GetRange(0, 3).ToArray());
            Assert.Contains("[sound] equals_sound_down", game.Heard);
            Assert.Equal(12, Answer());
            // 12 has a ten, so the answer shows the ten bar of pearls.
            Assert.True(Shown(game, "AnswerBalls/TenBar: dizaine_perles"));
            game.Wait(2.5f);
            // Joining the three labels checks in one assertion that all of them are empty once 2.5
            // more seconds have passed.
            Assert.Equal(string.Empty, Text("LeftLabels/UnitLabel") + Text("RightLabels/Label") + Text("AnswerLabels/UnitLabel"));
        }

        [Fact]
        public void Challenge1AsksPraisesARightAnswerAndClearsAWrongUnit()
        {
            Game game = Addition(3, 1, 19, false);
            game.Click("Challenge1ModeButton");
            // The operands are read right after the mode click, before the question is spoken.
            int left = Left(), right = int.Parse(Text("RightLabels/Label"));
            Assert.True(WaitFor(game, "[sound] equals_sound_up", 4));
            // These are the three sounds just before the last recorded one, which is expected to
            // be equals_sound_up: left, "more", right.
            Assert.Equal(new string[] { "[sound] " + left, "[sound] more_sound", "[sound] " + right }, game.Heard.GetRange(game.Heard.Count - 4, 3).ToArray());
            // (left + right + 1) % 10 is never the right unit. For example, 8 + 5 gives 14 % 10 =
            // 4, while the right unit is 3.
            Drop(game, "Drawer/Piece" + (left + right + 1) % 10, UnitZone);
            Assert.Contains("[sound] fuit", game.Heard);
            game.Wait(1.5f);
            Assert.Equal(string.Empty, Text("AnswerLabels/UnitLabel"));
            // A sum of ten or more needs its ten first. Without it, the right unit only waits and
            // no "oui" is heard (see ATenOfOneIsWrongUnderTenAndARightUnitWaitsForItsTen).
            if (left + right >= 10)
            {
                Drop(game, "Drawer/Piece1", TenZone);
            }
            game.Heard.Clear();
            Drop(game, "Drawer/Piece" + (left + right) % 10, UnitZone);
            // Heard was cleared just before, so "oui" must be the first sound after the right
            // unit.
            Assert.Equal("[sound] oui", game.Heard[0]);
            game.Wait(0.5f);
            Assert.True(Game.Find("Pieuvre").GetComponent<Animation>().isPlaying);
            // The next question is spoken within 20 seconds, and it starts with an empty answer.
            Assert.True(WaitFor(game, "[sound] equals_sound_up", 20));
            Assert.Equal(string.Empty, Text("AnswerLabels/UnitLabel"));
        }

        [Fact]
        public void Challenge2TakesBallsThenTheMissingOperand()
        {
            Game game = Addition(2, 1, 9, false);
            game.Click("Challenge2ModeButton");
            game.Wait(1);
            // The answer and the left operand are given, so the missing right operand is their
            // difference. For example, 7 - 3 = 4.
            int left = Left(), missing = Answer() - left;
            Assert.Equal(string.Empty, Text("RightLabels/Label"));
            // Moving the first answer ball to the left ball area is counted aloud ("1") and shows
            // the first pearl on the left side.
            Drop(game, "AnswerBalls/Container/Ball0", LeftBallZone);
            game.Wait(1);
            Assert.Contains("[sound] 1", game.Heard);
            Assert.True(Shown(game, "LeftBalls/Reverse/Container/Ball0/Pearl: perle"));
            // With sums from 1 to 9 and a left operand of at least 1, missing is at most 8. So
            // missing + 1 never wraps past 9 and is never the right digit.
            Drop(game, "Drawer/Piece" + (missing + 1) % 10, RightZone);
            Assert.Contains("[sound] fuit", game.Heard);
            game.Wait(1.5f);
            Assert.Equal(string.Empty, Text("RightLabels/Label"));
            game.Heard.Clear();
            Put(game, missing, RightZone);
            Assert.Equal("[sound] oui", game.Heard[0]);
            Assert.True(WaitFor(game, "[sound] " + (left + missing), 5));
            // After 15 seconds a new question is shown: an answer is present and the right operand
            // is empty again.
            game.Wait(15);
            Assert.NotEqual(string.Empty, Text("AnswerLabels/UnitLabel"));
            Assert.Equal(string.Empty, Text("RightLabels/Label"));
        }

        [Fact]
        public void ModeButtonsSwitchTheirImagesAndHomeGoesToMenu()
        {
            Game game = Addition(1, 1, 19, false);
            string[] modes = new string[] { "Challenge1", "Challenge2", "Free" };
            foreach (string mode in modes)
            {
                game.Click(mode + "ModeButton");
                foreach (string other in modes)
                {
                    // After each click, only the clicked mode's button shows its "On" background;
                    // the other two show "Off".
                    Assert.True(Shown(game, other + "ModeButton/Background: " + other + "Mode" + (other == mode ? "On" : "Off")));
                }
            }
            Assert.Contains("[sound] mode", game.Heard);
            game.Click("ActivityAddition/HomeButton");
            // Home returns to the menu and stores the activity as the previous screen.
            Assert.Equal("Menu", Game.Panel());
            Assert.Equal("ActivityAddition", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));
        }

        [Fact]
        public void QuestionsStayInTheSettingsRangeAndDoublesAreEqual()
        {
            Game game = Addition(4, 5, 8, false);
            for (int i = 0; i < 12; i++)
            {
                game.Click("Challenge1ModeButton");
                int sum = Left() + int.Parse(Text("RightLabels/Label"));
                Assert.InRange(sum, 5, 8);
                game.Click("Challenge2ModeButton");
                Assert.InRange(Answer(), 5, 8);
                // The left operand stays between 1 and answer - 1, so the missing operand is at
                // least 1.
                Assert.InRange(Left(), 1, Answer() - 1);
            }
            // The settings are changed without reopening the activity. The following clicks expect
            // new questions to use them.
            PlayerPrefs.SetInt("activityAdditionMinRange", 3);
            PlayerPrefs.SetInt("activityAdditionMaxRange", 19);
            PlayerPrefs.SetInt("settingsPlayingWithDoubleActive", 1);
            for (int i = 0; i < 12; i++)
            {
                game.Click("Challenge1ModeButton");
                Assert.Equal(Text("RightLabels/Label"), Text("LeftLabels/UnitLabel"));
                // With doubles, both operands are the same unit from 2 to 9, so the sum runs from
                // 4 to 18.
                Assert.InRange(Left(), 2, 9);
                game.Click("Challenge2ModeButton");
                Assert.Equal(2 * Left(), Answer());
            }
        }

        [Fact]
        public void ATenOfOneIsWrongUnderTenAndARightUnitWaitsForItsTen()
        {
            // Sums from 2 to 9 never have a ten, so a 1 in the ten zone is wrong.
            Game game = Addition(5, 2, 9, false);
            game.Click("Challenge1ModeButton");
            WaitFor(game, "[sound] equals_sound_up", 4);
            Drop(game, "Drawer/Piece1", TenZone);
            Assert.Equal("1", Text("AnswerLabels/TenLabel"));
            Assert.Contains("[sound] fuit", game.Heard);
            game.Wait(1.5f);
            Assert.Equal(string.Empty, Text("AnswerLabels/TenLabel"));

            // With sums from 12 to 19, every answer has a ten of 1. The Free click then the
            // Challenge1 click make a question under the new range.
            PlayerPrefs.SetInt("activityAdditionMinRange", 12);
            PlayerPrefs.SetInt("activityAdditionMaxRange", 19);
            game.Click("FreeModeButton");
            game.Heard.Clear();
            game.Click("Challenge1ModeButton");
            int answer = Left() + int.Parse(Text("RightLabels/Label"));
            WaitFor(game, "[sound] equals_sound_up", 4);
            game.Heard.Clear();
            Drop(game, "Drawer/Piece" + answer % 10, UnitZone);
            // A right unit without its ten gives no sound; the answer waits for the ten.
            Assert.Empty(game.Heard);
            Drop(game, "Drawer/Piece1", TenZone);
            Assert.Equal("[sound] oui", game.Heard[0]);
        }

        [Fact]
        public void OnlyANewDigitInAZoneCountsAndADigitDraggedOutIsRemoved()
        {
            Game game = Addition(1, 1, 19, false);
            // This drop lands outside every zone.
            Drop(game, "Drawer/Piece4", new Vector2(640, 250));
            // Piece 9 is given a pieceId of 12. Its drop in the left zone must, like the drop
            // above, give no sound.
            SceneKit.Set(Game.Find("Drawer/Piece9").GetComponent<DraggablePiece>(), "pieceId", 12);
            Drop(game, "Drawer/Piece9", LeftZone);
            // Only the click and looping music sounds are allowed here.
            Assert.Empty(game.Heard.FindAll(delegate(string s) { return s.StartsWith("[sound]") && s != "[sound] click" && s != "[sound] music (loop)"; }));
            Drop(game, "Drawer/Piece4", LeftZone);
            Drop(game, "Drawer/Piece4", LeftZone);
            // The same digit dropped twice in the zone is spoken once.
            Assert.Single(game.Heard.FindAll(delegate(string s) { return s == "[sound] 4"; }));

            // A short drag keeps the digit in its label. A drag of -300 in y takes it out, which
            // clears the label and its first pearl.
            game.Drag("LeftLabels/UnitLabel", 0, 60);
            Assert.Equal("4", Text("LeftLabels/UnitLabel"));
            game.Drag("LeftLabels/UnitLabel", 0, -300);
            Assert.Equal(string.Empty, Text("LeftLabels/UnitLabel"));
            Assert.False(Shown(game, "LeftBalls/Reverse/Container/Ball0/Pearl: perle"));
        }
    }
}
