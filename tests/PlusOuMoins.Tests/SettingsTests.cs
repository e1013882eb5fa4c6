/*
 * Opens Settings from Menu in an unlocked game, then clicks toggles and moves sliders. The tests
 * check the sprites that game.Show lists and the values that PlayerPrefs and PlusOuMoinsSettings
 * read back. Slide maps a whole number onto the slider's 0-to-1 position. The range tests show the
 * min and max sliders pushing each other and both staying within the range's bounds.
 */
using System.Collections.Generic;
using Player;
using Selbenix.Framework;
using Selbenix.Framework.Audio;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    public class SettingsTests
    {
        /// <summary>Behind the purchase check, from Menu's settings button (it opens Settings a second later).</summary>
        private static Game AtSettings()
        {
            Game game = Play.UnlockedGame();
            game.Click("Menu/SettingsButton");
            // Menu opens Settings only after a delay, so 1.5 s are waited before checking the
            // panel.
            game.Wait(1.5f);
            Assert.Equal("Settings", Game.Panel());
            game.Heard.Clear();
            return game;
        }

        /// <summary>Moves a slider of a range (AdditionRange from 1 to 19, SubtractionRange from 1 to 10) onto a whole number.</summary>
        private static void Slide(Game game, string slider, int number)
        {
            // Any slider under AdditionRange spans 1 to 19, and any other spans 1 to 10.
            int max = slider.StartsWith("Addition") ? 19 : 10;
            // The position is (number - 1) / (max - 1). For example, 4 on AdditionRange gives 3/18
            // and 8 on SubtractionRange gives 7/9.
            game.Slide("Settings/" + slider, (number - 1f) / (max - 1f));
        }

        private static int[] Ranges()
        {
            return new int[] {
                PlusOuMoinsSettings.GetAdditionMinRange(), PlusOuMoinsSettings.GetAdditionMaxRange(),
                PlusOuMoinsSettings.GetSubtractionMinRange(), PlusOuMoinsSettings.GetSubtractionMaxRange()
            };
        }

        private static string Sprite(Game game, string button)
        {
            // Takes the first sprite line under the button's path. If there is none, it is null
            // and the EndsWith assertion fails.
            return game.Show().Find(delegate(string s) { return s.StartsWith("sprite UI Root/Content/Settings/" + button + "/"); });
        }

        [Fact]
        public void TogglesStartOnTheDefaultsAndAClickSwitchesAndStoresThem()
        {
            Game game = AtSettings();
            // The defaults are drawer on and doubles off.
            Assert.EndsWith(": toggleOn", Sprite(game, "DrawerButton"));
            Assert.EndsWith(": toggleOff", Sprite(game, "DoublesButton"));

            game.Click("Settings/DrawerButton");
            game.Click("Settings/DoublesButton");
            Assert.EndsWith(": toggleOff", Sprite(game, "DrawerButton"));
            Assert.EndsWith(": toggleOn", Sprite(game, "DoublesButton"));
            Assert.False(PlusOuMoinsSettings.IsVirtualDrawerActive());
            Assert.True(PlusOuMoinsSettings.IsPlayingWithDoublesActive());
            // Each toggle click is heard as exactly one click sound.
            Assert.Equal(new List<string> { "[sound] click", "[sound] click" }, game.Heard);

            game.Click("Settings/DrawerButton");
            // A third click turns the drawer back on, and it is stored as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("settingsDrawerActive"));
        }

        [Fact]
        public void MovingTheSlidersStoresTheRangesThatTheSettingsReadBack()
        {
            Game game = AtSettings();
            Slide(game, "AdditionRange/MinSlider", 4);
            Slide(game, "AdditionRange/MaxSlider", 15);
            Slide(game, "SubtractionRange/MinSlider", 3);
            Slide(game, "SubtractionRange/MaxSlider", 8);
            Assert.Equal(new int[] { 4, 15, 3, 8 }, Ranges());
        }

        [Fact]
        public void ReturnPausesTheMusicAndOpensMenuAfterSettings()
        {
            Game game = AtSettings();
            // The music is relaunched and Heard cleared, so the expected list holds only Return's
            // click, the pause and the music starting again in a loop.
            SoundPlayer.RelaunchMusic();
            game.Heard.Clear();
            game.Click("Settings/ReturnButton");
            Assert.Equal(new List<string> { "[sound] click", "[sound paused] music", "[sound] music (loop)" }, game.Heard);
            Assert.Equal("Menu", Game.Panel());
            Assert.Equal("Settings", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AVirtualDrawerHidesItselfAtStartWhenTheDrawerSettingIsOff(bool drawerOn)
        {
            Game game = AtSettings();
            if (!drawerOn)
            {
                game.Click("Settings/DrawerButton");
            }
            // A new Drawer object gets a VirtualDrawer, and one frame runs its start. The object
            // is left active only when the drawer setting is on.
            GameObject drawer = SceneKit.Obj(Game.Find("Content").transform, "Drawer");
            drawer.AddComponent<VirtualDrawer>();
            game.Step();
            Assert.Equal(drawerOn, drawer.activeSelf);
        }

        [Fact]
        public void SettingsOpensOnTheStoredTogglesAndRanges()
        {
            Game game = Play.UnlockedGame();
            // Writing the stored values before the Settings click shows that the screen reads them
            // when it opens.
            PlayerPrefs.SetInt("settingsDrawerActive", 0);
            PlayerPrefs.SetInt("settingsPlayingWithDoubleActive", 1);
            PlayerPrefs.SetInt("activityAdditionMinRange", 5);
            PlayerPrefs.SetInt("activityAdditionMaxRange", 12);
            PlayerPrefs.SetInt("activitySubtractionMinRange", 3);
            PlayerPrefs.SetInt("activitySubtractionMaxRange", 7);
            game.Click("Menu/SettingsButton");
            game.Wait(1.5f);

            Assert.EndsWith(": toggleOff", Sprite(game, "DrawerButton"));
            Assert.EndsWith(": toggleOn", Sprite(game, "DoublesButton"));
            Assert.Equal(new int[] { 5, 12, 3, 7 }, Ranges());
            // 5 on the 1-to-19 slider sits at (5 - 1) / 18, and 7 on the 1-to-10 slider at (7 - 1)
            // / 9, compared to four decimals.
            Assert.Equal(4f / 18f, Game.Find("Settings/AdditionRange/MinSlider").GetComponent<UISlider>().value, 4);
            Assert.Equal(6f / 9f, Game.Find("Settings/SubtractionRange/MaxSlider").GetComponent<UISlider>().value, 4);
        }

        [Theory]
        [InlineData("AdditionRange", 19)]
        [InlineData("SubtractionRange", 10)]
        public void ASliderMovedPastTheOtherPushesItAndTheRangeStaysWithinItsBounds(string range, int max)
        {
            Game game = AtSettings();
            string key = range == "AdditionRange" ? "activityAddition" : "activitySubtraction";
            Slide(game, range + "/MaxSlider", 6);
            // Moving min to 8 past a max of 6 pushes max to 8. Moving max to 3 below that pushes
            // min down to 3.
            Slide(game, range + "/MinSlider", 8);
            Assert.Equal(8, PlayerPrefs.GetInt(key + "MaxRange"));
            Slide(game, range + "/MaxSlider", 3);
            Assert.Equal(3, PlayerPrefs.GetInt(key + "MinRange"));

            // Moving min to the far end takes both values to the top bound, and moving max to 0
            // takes both down to 1.
            game.Slide("Settings/" + range + "/MinSlider", 1f);
            Assert.Equal(max, PlayerPrefs.GetInt(key + "MinRange"));
            Assert.Equal(max, PlayerPrefs.GetInt(key + "MaxRange"));
            game.Slide("Settings/" + range + "/MaxSlider", 0f);
            Assert.Equal(1, PlayerPrefs.GetInt(key + "MinRange"));
            Assert.Equal(1, PlayerPrefs.GetInt(key + "MaxRange"));
        }
    }
}
