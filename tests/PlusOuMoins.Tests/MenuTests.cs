/*
 * Tests the game's start and the buttons of PreMenu and Menu, each on a game from Play. A locked
 * game starts on PreMenu and an unlocked one on Menu. Tests that run two Game instances on the
 * same prefs file check what a restart keeps: the unlock and the sound setting. Each test clicks
 * and waits simulated time, then checks the current panel, the previous-screen preference, the
 * displayed sprites and the Heard log of sounds and analytics.
 */
using Player;
using Selbenix.Framework;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    /// <summary>The start, PreMenu and Menu.</summary>
    public class MenuTests
    {
        [Fact]
        public void TheLiteGameStartsOnPreMenuAndOnMenuOnceBought()
        {
            string prefs = Play.NewPrefsFile();
            Game game = new Game(prefs, 1);
            // After a second the locked game is on PreMenu, has started its tracker, reported its
            // screen and plays the music as a loop.
            game.Wait(1);
            Assert.Equal("PreMenu", Game.Panel());
            Assert.Contains("[analytics] tracking UA-00000000-2", game.Heard);
            Assert.Contains("[analytics] screen preaccueil", game.Heard);
            Assert.Contains("[sound] music (loop)", game.Heard);

            // Unlocking on the same prefs file makes the next start land on Menu and report that
            // screen.
            game = Play.UnlockedGame(1, prefs);
            Assert.Equal("Menu", Game.Panel());
            Assert.Contains("[analytics] screen accueil", game.Heard);
        }

        [Fact]
        public void PreMenuButtonsOpenTheFullVersionAndTheUnlockScreens()
        {
            Game game = Play.NewGame();
            game.Wait(1);
            game.Click("PreMenu/TestButton");
            Assert.Equal("FullVersionPresentation", Game.Panel());
            // The presentation records PreMenu as the screen to come back to.
            Assert.Equal("PreMenu", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));

            game = Play.NewGame();
            game.Wait(1);
            game.Click("PreMenu/UnlockButton");
            Assert.Equal("UnlockApplication", Game.Panel());
        }

        [Fact]
        public void TheSoundButtonSwitchesTheMusicAndTheNextStartKeepsIt()
        {
            string prefs = Play.NewPrefsFile();
            Game game = Play.UnlockedGame(1, prefs);
            game.Heard.Clear();
            game.Click("Menu/SoundButton");
            // The GetInt default of 1 fails the check unless 0 was written; the music is paused,
            // not stopped, and the button shows soundOff.
            Assert.Equal(0, PlayerPrefs.GetInt("PlayerPrefsSoundOn", 1));
            Assert.Contains("[sound paused] music", game.Heard);
            Assert.Contains("sprite UI Root/Content/Menu/SoundButton/Background: soundOff", game.Show());

            // A restart on the same prefs file keeps sound off and the music silent; clicking
            // again writes 1, checked against a default of 0.
            game = new Game(prefs, 1);
            game.Wait(1);
            Assert.Contains("sprite UI Root/Content/Menu/SoundButton/Background: soundOff", game.Show());
            Assert.False(Play.MusicPlaying());
            game.Click("Menu/SoundButton");
            Assert.Equal(1, PlayerPrefs.GetInt("PlayerPrefsSoundOn", 0));
            Assert.True(Play.MusicPlaying());
        }

        [Fact]
        public void TheLanguageScreenDisablesTheOtherButtonsUntilItIsClosed()
        {
            Game game = Play.UnlockedGame();
            game.Click("Menu/LanguageButton");
            Assert.True(Game.Find("Menu/LanguageScreen").activeSelf);
            // While the language screen is open, Click returns false for each of these Menu
            // buttons, the language button included; the exit button closes it and they work
            // again.
            foreach (string button in new string[] { "SoundButton", "LanguageButton", "ParentsCornerButton", "SettingsButton", "AdditionButton", "LockedActivityButton" })
            {
                Assert.False(game.Click("Menu/" + button));
            }
            game.Click("Menu/LanguageScreen/LanguageExitButton");
            Assert.False(Game.Find("Menu/LanguageScreen").activeSelf);
            Assert.True(game.Click("Menu/SoundButton"));
        }

        [Fact]
        public void TheSettingsButtonAnimatesThenOpensSettingsASecondLater()
        {
            Game game = Play.UnlockedGame();
            game.Click("Menu/SettingsButton");
            Assert.True(Game.Find("Menu/SettingsButton").GetComponent<Animation>().isPlaying);
            // Half a second in the panel is still Menu, and by 1.1 s it is Settings, with Menu
            // recorded as the previous screen.
            game.Wait(0.5f);
            Assert.Equal("Menu", Game.Panel());
            game.Wait(0.6f);
            Assert.Equal("Settings", Game.Panel());
            Assert.Equal("Menu", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));
        }

        [Fact]
        public void ActivityButtonsOpenTheirActivityAndALockedOneTheFullVersion()
        {
            Game game = Play.UnlockedGame();
            // A locked activity opens the presentation; an unlocked one opens its own panel and
            // logs its click.
            game.Click("Menu/LockedActivityButton");
            Assert.Equal("FullVersionPresentation", Game.Panel());

            game = Play.UnlockedGame();
            game.Click("Menu/SubtractionButton");
            Assert.Equal("ActivitySubtraction", Game.Panel());
            Assert.Equal("Menu", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));
            Assert.Contains("[analytics] event interaction/click/accueil_soustraction", game.Heard);
        }

        [Fact]
        public void TheOctopusSwimsAwayOnAClickAndComesBackAsTheOther()
        {
            Game game = Play.UnlockedGame();
            // The click switches the sprite to the swimming image and plays the sound; three
            // seconds later the octopus shows the other sprite.
            game.Click("Menu/Octopus");
            Assert.Contains("sprite UI Root/Content/Menu/Octopus/Sprite: nage", game.Show());
            Assert.Contains("[sound] pieuvre-rouge", game.Heard);
            game.Wait(3);
            Assert.Contains("sprite UI Root/Content/Menu/Octopus/Sprite: neutre_sub", game.Show());
        }
    }
}
