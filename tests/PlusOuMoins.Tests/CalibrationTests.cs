/*
 * These tests start the game on simulated tablets, with a LocalServer as the pixel-description
 * service. The service URL reaches the game only through the PLUSOUMOINS_PIXEL_SERVICE_URL
 * environment variable, which is set just around the game start. The private static fields of
 * CheckConfigOnServerAppliFull are read and written by reflection, to see the service's raw answer
 * and whether the game has taken it. Calibration is judged by GameController2.IsInitialized, the
 * pixel sizes in PlayerPrefs and whether a piece's feet are recognised. The unlock panel's roll is
 * checked for its labels and for calibrating when rolled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Player;
using Servers;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    public class CalibrationTests
    {
        private const string ServiceUrl = "PLUSOUMOINS_PIXEL_SERVICE_URL";
        /// <summary>
        /// The labels the unlock roll is expected to show, in this order.
        /// </summary>
        private static readonly string[] TableDevices = { "Galaxy Tab 3 10.1", "Galaxy Tab S 10.5", "Galaxy Tab 4 8.0", "Galaxy Tab 4 10.1" };

        [Fact]
        public void RollingToADeviceCalibratesDetection()
        {
            // Port 0 takes a free loopback port; leaving the using block stops the listener.
            using (LocalServer server = LocalServer.Start(0))
            {
                // The service knows no such model and answers "Error", so the feet of an 8 are not
                // recognised.
                Game game = StartOn(server, "acme tab", 1280, 800);
                game.Touch(Play.PieceFeet(8, 400, 200));
                Assert.Empty(Play.FoundDigits());
                game.Lift();

                game.Click("PreMenu/UnlockButton");
                Assert.Equal("UnlockApplication", Game.Panel());
                Assert.Equal(TableDevices, RollLabels(game));
                // Dragging by three choice-plus-space lengths moves the roll three choices.
                // Afterwards both pixel sizes are 0.1346 and the same feet read as 8.
                game.Drag("UnlockApplication/Roll", 0, 3 * (UnlockApplicationPanel.ChoiceLength + UnlockApplicationPanel.SpaceLength));
                game.Wait(1);
                Assert.Equal(0.1346f, PlayerPrefs.GetFloat("hauteur_pixel"));
                Assert.Equal(0.1346f, PlayerPrefs.GetFloat("largeur_pixel"));
                game.Touch(Play.PieceFeet(8, 400, 200));
                Assert.Equal(new List<int> { 8 }, Play.FoundDigits());

                game.Click("UnlockApplication/Return");
                Assert.Equal("PreMenu", Game.Panel());
            }
        }

        [Fact]
        public void AnUncalibratedDeviceAsksThePixelService()
        {
            using (LocalServer server = LocalServer.Start(0))
            {
                SetService("nameDevice", string.Empty);
                Environment.SetEnvironmentVariable(ServiceUrl, server.PixelDescriptionUrl);
                Play.NewGame();
                Environment.SetEnvironmentVariable(ServiceUrl, null);
                // Even with the service reachable during Play.NewGame, nameDevice stays empty.
                Assert.Equal(string.Empty, Service("nameDevice"));

                // This model and resolution match a row of LocalServer's table, whose millimetres
                // per pixel (0.0849) become hauteur_pixel.
                StartOn(server, "samsung SM-P600", 2560, 1600);
                Assert.True(Calibrated());
                Assert.Equal(0.0849f, PlayerPrefs.GetFloat("hauteur_pixel"));

                StartOn(server, "acme tab", 1280, 800);
                Assert.False(Calibrated());
                // An unmatched model leaves no pixel key at all, not even a zero.
                Assert.False(PlayerPrefs.HasKey("hauteur_pixel"));

                // No service answers: the game goes on uncalibrated.
                server.Stop();
                StartOn(server, "samsung SM-P600", 2560, 1600);
                // With the listener closed, the stored answer begins with "Error" and calibration
                // stays off.
                Assert.StartsWith("Error", (string)Service("s_serverResponse"));
                Assert.False(Calibrated());
            }
        }

        [Fact]
        public void TheRollOffersOnlyTheSamsungRowsOfTheTable()
        {
            Game game = new Game(Play.NewPrefsFile(), 1, delegate { Game.Tablet("asus Nexus 7", 1920, 1200); });
            // No service URL is set here, yet hauteur_pixel is 0.1064.
            Assert.Equal(0.1064f, PlayerPrefs.GetFloat("hauteur_pixel"));
            game.Click("PreMenu/UnlockButton");
            Assert.Equal(TableDevices, RollLabels(game));

            // The tablet of the table's first row, in a fresh process: the rows after it are offered too.
            Config.m_listDevice.Clear();
            Config.m_dictDevice.Clear();
            Config.m_dictDeviceWithDim.Clear();
            game = new Game(Play.NewPrefsFile(), 1, delegate { Game.Tablet("samsung GT-P5210", 1280, 800); });
            Assert.Equal(0.1346f, PlayerPrefs.GetFloat("hauteur_pixel"));
            game.Click("PreMenu/UnlockButton");
            Assert.Equal(TableDevices, RollLabels(game));
        }

        [Fact]
        public void TheLargerSideIsSentAsTheHeightWhicheverWayTheTabletIsHeld()
        {
            using (LocalServer server = LocalServer.Start(0))
            {
                // The tablet is held with width 2560 as the height. LocalServer matches only
                // height 2560 with width 1600, so calibration proves that the game sent the larger
                // side as height.
                StartOn(server, "samsung SM-P600", 1600, 2560);
                Assert.True(Calibrated());
            }
        }

        /// <summary>Starts the game on another tablet with the pixel service at server, and takes its answer.</summary>
        private static Game StartOn(LocalServer server, string model, int width, int height)
        {
            // Emptying the answer first lets the wait below tell a new answer from an old one.
            SetService("s_serverResponse", string.Empty);
            Environment.SetEnvironmentVariable(ServiceUrl, server.PixelDescriptionUrl);
            try
            {
                Game game = new Game(Play.NewPrefsFile(), 1, delegate { Game.Tablet(model, width, height); });
                // The answer comes on the game's own thread into its statics: wait for it in real time, then run
                // the frames that take it.
                Stopwatch watch = Stopwatch.StartNew();
                // The wait is at most 10 seconds of real time, polled every 5 ms.
                while ((string)Service("s_serverResponse") == string.Empty && watch.ElapsedMilliseconds < 10000)
                {
                    Thread.Sleep(5);
                }
                // At least one frame runs. Frames go on while s_isResponseReceived is true, so the
                // loop ends once the game has consumed the answer.
                do
                {
                    game.Step();
                }
                while ((bool)Service("s_isResponseReceived"));
                return game;
            }
            finally
            {
                // The variable is cleared even when Game throws, so later games start without a
                // service.
                Environment.SetEnvironmentVariable(ServiceUrl, null);
            }
        }

        private static object Service(string field)
        {
            // A wrong field name makes GetField return null, and the call throws.
            return typeof(CheckConfigOnServerAppliFull).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        private static void SetService(string field, object value)
        {
            typeof(CheckConfigOnServerAppliFull).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        private static bool Calibrated()
        {
            return UnityEngine.Object.FindObjectOfType<GameController2>().IsInitialized();
        }

        private static List<string> RollLabels(Game game)
        {
            List<string> labels = new List<string>();
            foreach (string seen in game.Show())
            {
                if (seen.Contains("/Roll/Choices/"))
                {
                    // Keeps the text after the last ": " of each roll line; for example
                    // "…/Roll/Choices/X: label" gives "label".
                    labels.Add(seen.Substring(seen.LastIndexOf(": ") + 2));
                }
            }
            return labels;
        }
    }
}
