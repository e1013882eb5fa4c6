/*
 * Tests the parental gate shown before the parents' corner: a panel with rolls of digits, a code
 * label to match, and Validate and Return buttons. Helpers open it from PreMenu, read the code,
 * the first roll and its vertical offset, count lines in Heard, and flick a roll through simulated
 * touch frames. The tests check that the right code opens the corner while the buttons behind
 * refuse clicks, and that a wrong or untouched dial keeps it shut and resets the rolls. They also
 * check that Return restores the buttons and the music, and that the rolls coast, settle on a
 * choice and stop at both ends.
 */
using Player;
using Selbenix.Framework;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    public class ParentalGateTests
    {
        private const string Gate = "ParentalGate/LockPanel";
        /// <summary>
        /// Distance between two neighbouring choices on a roll, so choice n rests at an offset of
        /// -n × Step.
        /// </summary>
        private const int Step = ParentalGate.ChoiceLength + ParentalGate.SpaceLength;

        private static Game GateOnPreMenu()
        {
            Game game = Play.NewGame();
            game.Click("PreMenu/ParentsCornerButton");
            game.Wait(1);
            // After a second, Heard is cleared so each test sees only its own lines.
            game.Heard.Clear();
            return game;
        }

        private static bool GateShown()
        {
            // activeInHierarchy also counts the gate as hidden when one of its parents is
            // inactive.
            return Game.Find(Gate).activeInHierarchy;
        }

        private static string Code()
        {
            return Game.Find(Gate + "/Code").GetComponent<UILabel>().text;
        }

        private static Roll Roll1()
        {
            return Game.Find(Gate + "/Roll1").GetComponent<Roll>();
        }

        private static float Roll1Position()
        {
            return Game.Find(Gate + "/Roll1/Choices").transform.localPosition.y;
        }

        private static int Count(Game game, string line)
        {
            return game.Heard.FindAll(delegate(string heard) { return heard == line; }).Count;
        }

        [Theory]
        [InlineData("PreMenu", "TestButton")]
        [InlineData("Menu", "LanguageButton")]
        public void TheCornerButtonShowsTheGateAndTheRightCodeOpensParentsCorner(string screen, string otherButton)
        {
            Game game = screen == "Menu" ? Play.UnlockedGame() : Play.NewGame();
            Assert.Equal(screen, Game.Panel());
            Assert.True(game.Click(screen + "/ParentsCornerButton"));
            Assert.True(GateShown());
            // The code label is also part of what the game displays.
            Assert.Contains("label UI Root/Content/" + Gate + "/Code: " + Code(), game.Show());
            // While the gate is up, the screen's other button and the corner button both refuse
            // clicks.
            Assert.False(game.Click(screen + "/" + otherButton));
            Assert.False(game.Click(screen + "/ParentsCornerButton"));

            game.Heard.Clear();
            Play.PassGate(game);
            Assert.Equal("ParentsCorner", Game.Panel());
            Assert.False(GateShown());
            Assert.Contains("[analytics] event interaction/click/accueil_coinparents_acces", game.Heard);
            // Passing the gate logs the corner's click and pauses the music.
            Assert.Contains("[sound paused] music", game.Heard);
        }

        [Fact]
        public void AWrongCodeKeepsTheCornerShutAndResetsTheRolls()
        {
            Game game = GateOnPreMenu();
            string code = Code();
            // The third digit d becomes d % 9 + 1, which always differs from d and is never 0: 3
            // gives 4 and 9 gives 1, so only the last digit is wrong.
            string wrong = code.Substring(0, 2) + (char)('0' + (code[2] - '0') % 9 + 1);
            Play.DialGate(game, wrong);
            // Dialling leaves the first roll on the code's first digit before Validate.
            Assert.Equal(wrong[0].ToString(), Roll1().GetCurrentChoice());
            game.Click(Gate + "/Validate");
            game.Wait(1);
            Assert.Equal("PreMenu", Game.Panel());
            Assert.True(GateShown());
            Assert.False(game.Click("PreMenu/TestButton"));
            // After the refusal, every roll is back on 0.
            foreach (Roll roll in Game.Find(Gate).GetComponentsInChildren<Roll>())
            {
                Assert.Equal("0", roll.GetCurrentChoice());
            }
        }

        [Fact]
        public void EveryCodeAsksToTurnEveryRollSoUntouchedRollsNeverOpenTheGate()
        {
            Game game = GateOnPreMenu();
            game.Click(Gate + "/Validate");
            Assert.True(GateShown());
            // None of thirty fresh codes, one drawn on each reopening after Return, contains 0,
            // the digit the rolls start on, so Validate without turning them is never accepted.
            for (int i = 0; i < 30; i++)
            {
                Assert.DoesNotContain("0", Code());
                game.Click(Gate + "/Return");
                game.Click("PreMenu/ParentsCornerButton");
            }
        }

        [Fact]
        public void ReturnReEnablesTheButtonsAndRelaunchesTheMusicOnlyWhenSoundIsOn()
        {
            Game game = GateOnPreMenu();
            // The app is paused and resumed while the gate is up, and Return still starts the
            // looping music because sound is on.
            Engine.ApplicationPause(true);
            Engine.ApplicationPause(false);
            game.Step();
            game.Heard.Clear();
            Assert.True(game.Click(Gate + "/Return"));
            Assert.False(GateShown());
            Assert.Equal("PreMenu", Game.Panel());
            Assert.Contains("[sound] music (loop)", game.Heard);
            game.Wait(1);
            Assert.True(game.Click("PreMenu/ParentsCornerButton"));

            game = Play.UnlockedGame();
            // With sound switched off on Menu, Return leaves the music silent but still re-enables
            // the buttons.
            game.Click("Menu/SoundButton");
            game.Click("Menu/ParentsCornerButton");
            game.Heard.Clear();
            game.Click(Gate + "/Return");
            Assert.DoesNotContain("[sound] music (loop)", game.Heard);
            Assert.True(game.Click("Menu/LanguageButton"));
        }

        /// <summary>A finger that drags the object by dy pixels a frame, for some frames, and lifts.</summary>
        private static void Flick(Game game, string name, float dy, int frames)
        {
            GameObject go = Game.Find(name);
            UICamera.Press(go);
            // One touch is held at a fixed screen point for the whole gesture; each frame does one
            // drag of dy and a step, then release, lift and a last step.
            Input.SetTouch(0, new Vector2(400, 300));
            game.Step();
            for (int i = 0; i < frames; i++)
            {
                UICamera.Drag(go, new Vector2(0, dy));
                game.Step();
            }
            UICamera.Release(go, false);
            Input.LiftAll();
            game.Step();
        }

        [Fact]
        public void ARollKeepsTurningAfterAFlickThenSettlesOnTheNearestChoiceSoundingEachChange()
        {
            Game game = GateOnPreMenu();
            // Six frames of -40 move the roll at least 240 down; on the next step it has coasted
            // further, and between choices it reports no current choice.
            Flick(game, Gate + "/Roll1", -40, 6);
            float released = Roll1Position();
            Assert.True(released <= -240);
            game.Step();
            Assert.True(Roll1Position() < released);
            Assert.Equal(string.Empty, Roll1().GetCurrentChoice());

            game.Wait(2);
            // After two seconds it rests exactly on choice 3 at -3 × Step, with one roll sound per
            // choice passed.
            Assert.Equal(-3 * Step, Roll1Position());
            Assert.Equal("3", Roll1().GetCurrentChoice());
            Assert.Equal(3, Count(game, "[sound] roll"));
        }

        [Fact]
        public void ARollStopsAtItsFirstAndLastChoices()
        {
            Game game = GateOnPreMenu();
            // A 300-pixel drag upward is held at 0, so choice 0 stays and no sound plays.
            game.Drag(Gate + "/Roll1", 0, 300);
            Assert.Equal(0f, Roll1Position());
            game.Wait(1);
            Assert.Equal("0", Roll1().GetCurrentChoice());
            Assert.Equal(0, Count(game, "[sound] roll"));

            // Twenty frames of -100 would move 2000 down, but the roll stops at choice 9 after
            // nine sounds.
            Flick(game, Gate + "/Roll1", -100, 20);
            Assert.Equal(-9 * Step, Roll1Position());
            game.Wait(2);
            Assert.Equal("9", Roll1().GetCurrentChoice());
            Assert.Equal(9, Count(game, "[sound] roll"));
        }
    }
}
