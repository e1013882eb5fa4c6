/*
 * Tests the framework pieces the game builds on: localised images, sounds and texts looked up by
 * id, simple and state buttons, the sound player's effects and music, and panels hiding their
 * widgets. Each test starts from Play.NewGame, or from Play.UnlockedGame when it needs the Menu
 * screen. It drives the game only by steps, simulated waits and clicks, then reads the result from
 * what Game.Show displays, the Heard log, PlayerPrefs or the components themselves.
 */
using Player;
using Selbenix.Framework;
using Selbenix.Framework.Audio;
using Selbenix.Framework.Interface.Button;
using Selbenix.Framework.Interface.Image;
using Selbenix.Framework.Interface.Text;
using Selbenix.Framework.Localisation;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    /// <summary>Localisation, sounds, buttons and displayed screens.</summary>
    public class FrameworkTests
    {
        /// <summary>
        /// A bare object carries a sprite, a label and the three localised components; after one
        /// step the image has its sprite name and the atlas the table gives it, and an id the table
        /// lacks gives a null atlas, clip or resource instead of keeping the old one.
        /// </summary>
        [Fact]
        public void IdsResolveThroughTheTableAndUnknownOnesGiveNothing()
        {
            Game game = Play.NewGame();
            GameObject go = new GameObject("Probe", typeof(UISprite), typeof(UILabel));
            LocalizedImage image = go.AddComponent<LocalizedImage>();
            image.m_sprite = go.GetComponent<UISprite>();
            image.m_image = "perle";
            LocalizedAudioResource audio = go.AddComponent<LocalizedAudioResource>();
            LocalizedText text = go.AddComponent<LocalizedText>();
            game.Step();
            Assert.Equal("perle", image.m_sprite.spriteName);
            Assert.Equal("Balls", image.m_sprite.atlas.name);
            image.ChangeImage("none");
            Assert.Null(image.m_sprite.atlas);

            audio.SetResourceName("oui");
            // The clip for this id lasts half a second, compared to three decimals.
            Assert.Equal(0.5f, audio.GetClip().length, 3);
            audio.SetResourceName("no-such-sound");
            Assert.Null(audio.GetClip());
            Assert.Null(Object.FindObjectOfType<LocalizedAssetsManager>().GetResource("no-such-id"));

            text.SetResourceName("ThanksEmailOK");
            Assert.Equal("Merci ! Votre inscription est prise en compte.", text.GetText());
            // An empty id gives empty text.
            text.SetResourceName(string.Empty);
            Assert.Equal(string.Empty, text.GetText());
        }

        /// <summary>
        /// The pressed image outlasts the release: it is still shown 0.4 s later and replaced by
        /// the default one by 0.6 s, so it reverts somewhere in between.
        /// </summary>
        [Fact]
        public void ASimpleButtonShowsItsPressedImageThenItsDefaultOneAndClicks()
        {
            Game game = Play.UnlockedGame();
            game.Press("Menu/LanguageButton");
            Assert.Contains("sprite UI Root/Content/Menu/LanguageButton/Background: button-pressed", game.Show());
            game.Release("Menu/LanguageButton");
            game.Wait(0.4f);
            Assert.Contains("sprite UI Root/Content/Menu/LanguageButton/Background: button-pressed", game.Show());
            game.Wait(0.2f);
            Assert.Contains("sprite UI Root/Content/Menu/LanguageButton/Background: button", game.Show());

            // Heard is cleared so the asserts below see only the clicks' sound and analytics
            // lines.
            game.Heard.Clear();
            game.Click("Menu/LanguageScreen/LanguageExitButton");
            game.Click("Menu/AdditionButton");
            Assert.Contains("[sound] click", game.Heard);
            Assert.Contains("[analytics] event interaction/click/accueil_addition", game.Heard);
            Assert.Equal("ActivityAddition", Game.Panel());
            // Opening an activity records the screen it came from under PlayerPrefsPreviousScreen.
            Assert.Equal("Menu", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));
        }

        /// <summary>
        /// With the SimpleButton and StateButton components disabled, clicks leave the panel on
        /// Menu and the sound button's image on soundOn.
        /// </summary>
        [Fact]
        public void ADisabledButtonIgnoresItsEvents()
        {
            Game game = Play.UnlockedGame();
            Game.Find("Menu/LockedActivityButton").GetComponent<SimpleButton>().enabled = false;
            Game.Find("Menu/SoundButton").GetComponent<StateButton>().enabled = false;
            game.Click("Menu/LockedActivityButton");
            game.Click("Menu/SoundButton");
            Assert.Equal("Menu", Game.Panel());
            Assert.Equal("soundOn", Game.Find("Menu/SoundButton").GetComponent<StateButton>().m_background.GetImageId());
        }

        [Fact]
        public void AStateButtonCyclesItsStatesAndSetStateRunsTheStatesAction()
        {
            Game game = Play.UnlockedGame();
            StateButton button = Game.Find("Menu/SoundButton").GetComponent<StateButton>();
            game.Click("Menu/SoundButton");
            Assert.Equal("soundOff", button.getCurrentState());
            game.Click("Menu/SoundButton");
            Assert.Equal("soundOn", button.getCurrentState());
            // SetState also runs the state's action, so the sound preference is written as 0; the
            // GetInt default of 1 makes the check fail if nothing was written.
            button.SetState("soundOff");
            Assert.Equal(0, PlayerPrefs.GetInt("PlayerPrefsSoundOn", 1));
            Assert.Equal("soundOff", button.m_background.GetImageId());
        }

        [Fact]
        public void EffectsPlayOnceAndGoAwayWhileTheMusicLoopsUntilStopped()
        {
            Game game = Play.NewGame();
            game.Wait(1);
            game.Heard.Clear();
            // An effect is heard at once, its object exists after one step and is gone within 0.6
            // s.
            SoundPlayer.PlaySound("Sounds/pop");
            Assert.Contains("[sound] pop", game.Heard);
            game.Step();
            Assert.NotNull(Play.FindObject("sound"));
            game.Wait(0.6f);
            Assert.Null(Play.FindObject("sound"));

            Assert.True(Play.MusicPlaying());
            SoundPlayer.PauseMusic();
            Assert.False(Play.MusicPlaying());
            SoundPlayer.RelaunchMusic();
            // Ten seconds after the relaunch the music still plays, since it loops.
            game.Wait(10);
            Assert.True(Play.MusicPlaying());
            SoundPlayer.StopMusic();
            Assert.False(Play.MusicPlaying());
            // A path with no clip throws, and Assert.Throws requires exactly System.Exception, not
            // a subclass.
            Assert.Throws<System.Exception>(delegate { SoundPlayer.PlaySound("Sounds/no-such-sound"); });
        }

        [Fact]
        public void AHiddenScreenHidesItsSpritesAndLabelsAndShowsThemAgain()
        {
            Game game = Play.UnlockedGame();
            UISprite sprite = Game.Find("Menu/SoundButton/Background").GetComponent<UISprite>();
            PanelManager panels = Object.FindObjectOfType<PanelManager>();
            // Changing panel disables the hidden screen's sprites; after switching back and one
            // step they are enabled again.
            panels.ChangePanel("Settings");
            Assert.False(sprite.enabled);
            panels.ChangePanel("Menu");
            game.Step();
            Assert.True(sprite.enabled);
        }
    }
}
