/*
 * Plays the subtraction activity in an unlocked game, with the range written to PlayerPrefs before
 * it opens and the seed fixing the questions. Operands go in either as a drawer piece dragged to a
 * zone (Play.Drop) or as a physical piece's three touches (Play.Put). The tests check the labels,
 * the ball sprites and the ordered sounds from Heard. Free mode, challenge 1 (find the answer) and
 * challenge 2 (count balls, then find the right operand) are each covered. Question generation is
 * checked over many runs, partly through reflection on private members.
 */
using System.Collections.Generic;
using Player;
using Selbenix.Framework;
using UnityEngine;
using Xunit;
using static PlusOuMoins.Tests.Play;

namespace PlusOuMoins.Tests
{
    /// <summary>The subtraction activity, behind the purchase check, on the player's 1280x800 screen.</summary>
    public class SubtractionTests
    {
        /// <summary>
        /// Screen points where pieces and balls are dropped. The three operand zones share one row,
        /// and the two ball zones are the targets for challenge 2's counting.
        /// </summary>
        private static readonly Vector2 LeftZone = new Vector2(250, 520);
        private static readonly Vector2 RightZone = new Vector2(640, 520);
        private static readonly Vector2 AnswerZone = new Vector2(1060, 520);
        private static readonly Vector2 AnswerBallZone = new Vector2(1060, 400);
        private static readonly Vector2 RightBallZone = new Vector2(720, 200);

        private static Game Subtraction(int seed, int min, int max)
        {
            Game game = Play.UnlockedGame(seed);
            // The range is written before the Subtraction click, so the activity reads it as it
            // opens.
            PlayerPrefs.SetInt("activitySubtractionMinRange", min);
            PlayerPrefs.SetInt("activitySubtractionMaxRange", max);
            game.Click("Menu/SubtractionButton");
            game.Wait(1);
            game.Heard.Clear();
            return game;
        }

        private static int Number(string name)
        {
            return int.Parse(Text(name));
        }

        private static List<string> Sounds(Game game)
        {
            // The trailing space keeps out lines such as "[sound paused]".
            return game.Heard.FindAll(delegate(string s) { return s.StartsWith("[sound] "); });
        }

        [Fact]
        public void FreeModeReversesALargerRightOperandEatsItAndStartsAgain()
        {
            Game game = Subtraction(1, 1, 10);
            // Piece 3 on the left shows balls up to index 2, and 7 on the right shows balls up to
            // index 6. Because the right operand is larger, the operands are swapped to 7 - 3.
            // Three crounch and three pop sounds follow, and the answer 4 fills balls 0 to 3.
            Drop(game, "Drawer/Piece3", LeftZone);
            Assert.Equal("3", Text("LeftLabels/UnitLabel"));
            Assert.True(Shown(game, "LeftBalls/Reverse/Container/Ball2/Pearl: perle"));
            Put(game, 7, RightZone);
            Assert.True(Shown(game, "RightBalls/Reverse/Container/Ball6/Pearl: perle"));
            Assert.True(WaitFor(game, "[sound] 4", 12));
            Assert.Equal(new string[] { "[sound] 3", "[sound] inversion-chiffre", "[sound] 7", "[sound] less_sound", "[sound] 3",
                "[sound] crounch", "[sound] crounch", "[sound] crounch", "[sound] pop", "[sound] pop", "[sound] pop",
                "[sound] equals_sound_down", "[sound] 4" }, Sounds(game).ToArray());
            Assert.Equal("7 3 4", Text("LeftLabels/UnitLabel") + " " + Text("RightLabels/Label") + " " + Text("AnswerLabels/UnitLabel"));
            Assert.True(Shown(game, "AnswerBalls/Container/Ball3/Pearl: perle"));
            Assert.False(Shown(game, "AnswerBalls/Container/Ball4/Pearl: perle"));
            // 2.5 s after the answer, every label is empty again for the next subtraction.
            game.Wait(2.5f);
            Assert.Equal(string.Empty, Text("LeftLabels/UnitLabel") + Text("RightLabels/Label") + Text("AnswerLabels/UnitLabel"));
        }

        [Fact]
        public void InvalidRepeatedOrBusyPiecesChangeNothing()
        {
            Game game = Subtraction(1, 1, 10);
            // A piece in the answer zone in free mode, and a piece dropped outside any zone, make
            // no sound.
            Put(game, 6, AnswerZone);
            Drop(game, "Drawer/Piece2", new Vector2(640, 250));
            Assert.Empty(Sounds(game));
            Put(game, 6, LeftZone);
            // A second 6 on an already filled left operand is ignored, so only one "6" is heard.
            Drop(game, "Drawer/Piece6", LeftZone);
            Assert.Equal(new string[] { "[sound] 6" }, Sounds(game).ToArray());
            Drop(game, "Drawer/Piece2", RightZone);
            game.Wait(1.5f);
            // While 6 - 2 is being worked out, new pieces on either operand are ignored, and it
            // still ends on 4.
            Drop(game, "Drawer/Piece5", LeftZone);
            Put(game, 1, RightZone);
            Assert.Equal("6 2", Text("LeftLabels/UnitLabel") + " " + Text("RightLabels/Label"));
            Assert.True(WaitFor(game, "[sound] 4", 12));
        }

        [Fact]
        public void Challenge1AsksInRangeClearsAWrongAnswerAndPraisesTheRightOne()
        {
            // With seed 3 and range 2 to 9, the question is read from the labels. The first sound
            // is skipped, and the next four spell out left, minus, right, equals.
            Game game = Subtraction(3, 2, 9);
            game.Click("Challenge1ModeButton");
            int left = Number("LeftLabels/UnitLabel"), right = Number("RightLabels/Label");
            Assert.True(WaitFor(game, "[sound] equals_sound_up", 4));
            Assert.Equal(new string[] { "[sound] " + left, "[sound] less_sound", "[sound] " + right, "[sound] equals_sound_up" }, Sounds(game).GetRange(1, 4).ToArray());
            // A piece one higher than the answer is rejected with "fuit" and cleared a second
            // later.
            Drop(game, "Drawer/Piece" + (left - right + 1), AnswerZone);
            Assert.Contains("[sound] fuit", game.Heard);
            game.Wait(1);
            Assert.Equal(string.Empty, Text("AnswerLabels/UnitLabel"));
            game.Heard.Clear();
            // The right answer gives "oui" and the number, starts the octopus animation, then a
            // new question is asked with the answer cleared.
            Put(game, left - right, AnswerZone);
            Assert.True(WaitFor(game, "[sound] " + (left - right), 1));
            Assert.Equal(new string[] { "[sound] oui", "[sound] " + (left - right) }, Sounds(game).GetRange(0, 2).ToArray());
            Assert.True(Game.Find("Pieuvre").GetComponent<Animation>().isPlaying);
            game.Heard.Clear();
            Assert.True(WaitFor(game, "[sound] equals_sound_up", 10));
            Assert.Equal(string.Empty, Text("AnswerLabels/UnitLabel"));
            Assert.Contains("[sound] " + Text("LeftLabels/UnitLabel"), game.Heard);
        }

        [Fact]
        public void Challenge2CountsTheBallsThenTakesTheMissingRightOperand()
        {
            Game game = Subtraction(1, 1, 10);
            game.Click("Challenge2ModeButton");
            game.Wait(1);
            game.Heard.Clear();
            // Challenge 2 shows the left operand and the answer, with the right operand empty.
            int left = Number("LeftLabels/UnitLabel"), answer = Number("AnswerLabels/UnitLabel");
            Assert.Equal(string.Empty, Text("RightLabels/Label"));
            for (int i = left - 1; i >= 0; i--)
            {
                // Balls are dropped from the highest index down. The top `answer` balls go to the
                // answer zone, and the rest go to the right zone.
                Drop(game, "LeftBalls/Reverse/Container/Ball" + i, i >= left - answer ? AnswerBallZone : RightBallZone);
                game.Wait(1.5f);
            }
            // The expected list fits three balls counted into the answer, then one eaten on the
            // right.
            Assert.Equal(new string[] { "[sound] 1", "[sound] 2", "[sound] 3", "[sound] happy2", "[sound] crounch", "[sound] 1" }, Sounds(game).ToArray());
            Assert.True(Shown(game, "AnswerBalls/Container/Ball" + (answer - 1) + "/Pearl: perle"));
            Assert.True(Shown(game, "RightBalls/Reverse/Container/Ball0/Face: pacman-repu"));
            // A right operand one too large is rejected and cleared.
            Put(game, left - answer + 1, RightZone);
            Assert.Contains("[sound] fuit", game.Heard);
            game.Wait(1);
            Assert.Equal(string.Empty, Text("RightLabels/Label"));
            game.Heard.Clear();
            Drop(game, "Drawer/Piece" + (left - answer), RightZone);
            Assert.True(WaitFor(game, "[sound] equals_sound_down", 5));
            // The right piece is praised, then the whole subtraction is read out. After 6 s the
            // right label is empty again.
            Assert.Equal(new string[] { "[sound] oui", "[sound] " + left, "[sound] pop", "[sound] less_sound", "[sound] " + (left - answer), "[sound] equals_sound_down" },
                Sounds(game).ToArray());
            game.Wait(6);
            Assert.Equal(string.Empty, Text("RightLabels/Label"));
        }

        [Fact]
        public void OnlyALargerRightOperandIsReversed()
        {
            Game game = Subtraction(1, 1, 10);
            // Equal operands are not swapped, and 5 - 5 gives 0.
            Drop(game, "Drawer/Piece5", LeftZone);
            Drop(game, "Drawer/Piece5", RightZone);
            Assert.True(WaitFor(game, "[sound] equals_sound_down", 12));
            game.Wait(1);
            Assert.Equal("5 5 0", Text("LeftLabels/UnitLabel") + " " + Text("RightLabels/Label") + " " + Text("AnswerLabels/UnitLabel"));
            game.Wait(2);
            Assert.DoesNotContain("[sound] inversion-chiffre", game.Heard);
            game.Heard.Clear();
            // 0 entered on the right before 3 on the left is smaller, so it is not swapped either,
            // giving 3 - 0 = 3.
            Drop(game, "Drawer/Piece0", RightZone);
            Drop(game, "Drawer/Piece3", LeftZone);
            Assert.True(WaitFor(game, "[sound] equals_sound_down", 12));
            game.Wait(1);
            Assert.DoesNotContain("[sound] inversion-chiffre", game.Heard);
            Assert.Equal("3 0 3", Text("LeftLabels/UnitLabel") + " " + Text("RightLabels/Label") + " " + Text("AnswerLabels/UnitLabel"));
        }

        [Fact]
        public void ModeButtonsRestartTheActivityAndHomeGoesToMenu()
        {
            Game game = Subtraction(1, 1, 10);
            // Challenge 1 fills the right operand. Switching to free mode turns the challenge
            // button off and empties both operands.
            game.Click("Challenge1ModeButton");
            Assert.True(Shown(game, "Challenge1ModeButton/Background: Challenge1ModeOn"));
            Assert.NotEqual(string.Empty, Text("RightLabels/Label"));
            game.Click("FreeModeButton");
            Assert.True(Shown(game, "Challenge1ModeButton/Background: Challenge1ModeOff"));
            Assert.Equal(string.Empty, Text("LeftLabels/UnitLabel") + Text("RightLabels/Label"));
            game.Click("ActivitySubtraction/HomeButton");
            Assert.Equal("Menu", Game.Panel());
        }

        [Fact]
        public void QuestionsStayInTheSettingsRangeAndDoNotRepeat()
        {
            // Seed 4 with range 3 to 8, over 30 questions alternating the two challenges. In
            // challenge 2, the right operand is derived as left minus answer.
            Game game = Subtraction(4, 3, 8);
            string previous = string.Empty;
            for (int i = 0; i < 30; i++)
            {
                game.Click(i % 2 == 0 ? "Challenge1ModeButton" : "Challenge2ModeButton");
                int left = Number("LeftLabels/UnitLabel");
                int right = i % 2 == 0 ? Number("RightLabels/Label") : left - Number("AnswerLabels/UnitLabel");
                Assert.InRange(left, 4, 8);
                // The right operand is at least the range minimum and below the left, and no
                // question repeats the one just before it.
                Assert.InRange(right, 3, left - 1);
                Assert.NotEqual(previous, left + "-" + right);
                previous = left + "-" + right;
                game.Click("FreeModeButton");
            }
        }

        [Fact]
        public void ARepeatedChallenge1QuestionStaysAnswerableWithOnePiece()
        {
            Game game = Subtraction(1, 1, 10);
            game.Click("Challenge1ModeButton");
            ActivitySubtractionManager activity = Object.FindObjectOfType<ActivitySubtractionManager>();
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            for (int i = 0; i < 300; i++)
            {
                // The previous question is forced to 10 - 1 before each of 300 generations. Every
                // result must keep the number to find between 0 and 9, so a single digit piece can
                // answer it.
                SceneKit.Set(activity, "m_previousLeftOpCh", 10);
                SceneKit.Set(activity, "m_previousRightOpCh", 1);
                typeof(ActivitySubtractionManager).GetMethod("GenerateQuestion", flags).Invoke(activity, null);
                Assert.InRange((int)typeof(BaseActivity).GetField("m_numberToFind", flags).GetValue(activity), 0, 9);
            }
        }
    }
}
