/*
 * Tests the full-version presentation screen, which shows a web view and acts on the messages it
 * sends: back, getFullVersion with an optional analytics tag, and restore. Helpers open the screen
 * from a named previous screen and read the text of the current popup. Each test then sends web
 * messages or clicks, steps the game so the store's reply arrives, and checks the panel, the popup
 * text, whether the web view shows, and whether the game is unlocked. Purchases and restores go
 * through OnePF.OpenIAB, whose test hooks mark the product bought or make the next restore fail
 * with a given message. Outside the parents' corner, a purchase waits for the parental gate.
 */
using System;
using System.Collections.Generic;
using Player;
using Selbenix.Framework;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    public class FullVersionTests
    {
        /// <summary>
        /// Exact lines the game shows: the web view entry from Game.Show and the three popup
        /// messages.
        /// </summary>
        private const string WebView = "webview: Web/FullVersionPresentation";
        private const string NotBought = "Restauration impossible : la version complète n'a pas été achetée avec ce compte.";
        private const string TryAgain = "Restauration impossible. Veuillez réessayer plus tard.";
        private const string Unpaid = "Achat impossible. Veuillez réessayer plus tard.";

        /// <summary>A game on the screen `previous`, which opens the presentation: PreMenu and Menu by their
        /// buttons, the parents' corner and the activity as their code does (record themselves, change panel).</summary>
        private static Game OpenFrom(string previous)
        {
            // Menu is reached only on an unlocked game; the other screens start from a new, locked
            // game.
            Game game = previous == "Menu" ? Play.UnlockedGame() : Play.NewGame();
            Open(game, previous);
            return game;
        }

        private static void Open(Game game, string previous)
        {
            if (previous == "PreMenu")
            {
                // On PreMenu the test button leads to the presentation; on Menu the locked
                // activity button does.
                game.Click("TestButton");
            }
            else if (previous == "Menu")
            {
                game.Click("LockedActivityButton");
            }
            else if (previous == "ParentsCorner")
            {
                // When the game is already in the parents' corner, as on a second opening after
                // back, the gate is not passed again.
                if (Game.Panel() != "ParentsCorner")
                {
                    game.Wait(1);
                    game.Click("PreMenu/ParentsCornerButton");
                    Play.PassGate(game);
                }
                game.Click("ParentsCorner/BuyFullButton");
            }
            else
            {
                PlayerPrefs.SetString("PlayerPrefsPreviousScreen", previous);
                UnityEngine.Object.FindObjectOfType<PanelManager>().ChangePanel("FullVersionPresentation");
            }
            // After half a second Heard is cleared, so later asserts see only what the test does
            // next.
            game.Wait(0.5f);
            game.Heard.Clear();
        }

        private static string Popup(Game game)
        {
            foreach (string seen in game.Show())
            {
                // A line "popup: X" gives X by cutting the seven-character prefix; a bare "popup:
                // " and the OK button's line are skipped, and null means no popup text is shown.
                if (seen.StartsWith("popup: ") && seen.Length > 7 && seen != "popup: [OK]")
                {
                    return seen.Substring(7);
                }
            }
            return null;
        }

        [Fact]
        public void ItShowsItsWebView()
        {
            Game game = Play.NewGame();
            game.Click("TestButton");
            Assert.Contains("[analytics] screen presfull", game.Heard);
            Assert.Equal("FullVersionPresentation", Game.Panel());
            Assert.Contains(WebView, game.Show());
        }

        /// <summary>
        /// Each screen opens the presentation, which is left by the back message, then opened again
        /// and left by key 4; the activity recorded as ActivityAddition returns to the TestActivity
        /// panel.
        /// </summary>
        [Fact]
        public void BackTheAndroidBackKeyAndHomeReturnToThePreviousScreen()
        {
            string[] previous = { "ParentsCorner", "PreMenu", "Menu", "ActivityAddition" };
            string[] expected = { "ParentsCorner", "PreMenu", "Menu", "TestActivity" };
            for (int i = 0; i < previous.Length; i++)
            {
                Game game = OpenFrom(previous[i]);
                game.Web("back");
                Assert.Equal(expected[i], Game.Panel());
                Assert.Contains("[sound] back", game.Heard);
                Assert.DoesNotContain(WebView, game.Show());

                // Shown again, it takes its messages once: the key goes back once, to the same screen.
                Open(game, previous[i]);
                Assert.Contains(WebView, game.Show());
                game.Key(4);
                Assert.Equal(expected[i], Game.Panel());
                Assert.DoesNotContain(WebView, game.Show());
            }

            // Home shows while the web view is hidden, as behind the parental gate.
            Game home = OpenFrom("PreMenu");
            // From PreMenu, getFullVersion raises the gate, and the Home button still takes a
            // click while it is up.
            home.Web("getFullVersion");
            Assert.True(home.Click("FullVersionPresentation/HomeButton"));
            Assert.Equal("PreMenu", Game.Panel());
            // The presentation's parental gate went with it, and is not up when it comes back.
            Predicate<string> gate = delegate(string line) { return line.Contains("LockPanel"); };
            Assert.DoesNotContain(home.Show(), gate);
            Open(home, "PreMenu");
            Assert.DoesNotContain(home.Show(), gate);
            Assert.Contains(WebView, home.Show());
        }

        [Fact]
        public void FromTheParentsCornerThePurchaseStartsAtOnceAndTheStoreSaysUnpaid()
        {
            Game game = OpenFrom("ParentsCorner");
            // The analytics parameter becomes the event name; from the parents' corner no gate is
            // shown and the store is asked at once.
            game.Web("getFullVersion?analytics=presfull_achat");
            Assert.Contains("[store] purchase plusoumoins.fullversion", game.Heard);
            Assert.Contains("[analytics] event interaction/click/presfull_achat", game.Heard);
            // The store's reply arrives on the next step as a popup, and the web view stays hidden
            // until OK.
            game.Step();
            Assert.Equal(Unpaid, Popup(game));
            Assert.DoesNotContain(WebView, game.Show());

            game.Ok();
            Assert.Null(Popup(game));
            Assert.Contains(WebView, game.Show());
            // A failed purchase leaves the game locked.
            Assert.False(UnityEngine.Object.FindObjectOfType<VersionManager>().IsUnlocked());
        }

        [Fact]
        public void ElsewhereTheParentalGateComesFirst()
        {
            Game game = OpenFrom("PreMenu");
            game.Web("getFullVersion");
            Assert.True(Game.Find("ParentalGate/LockPanel").activeSelf);
            Assert.DoesNotContain(WebView, game.Show());
            // Nothing reaches the store while the gate is up; passing it starts the purchase.
            Assert.DoesNotContain("[store] purchase plusoumoins.fullversion", game.Heard);

            Play.PassGate(game);
            Assert.Contains("[store] purchase plusoumoins.fullversion", game.Heard);
            game.Step();
            Assert.Equal(Unpaid, Popup(game));
        }

        [Fact]
        public void ARestoreFindsNoPurchaseFromTheWebViewAndFromPreMenu()
        {
            Game game = OpenFrom("PreMenu");
            // The restore request is heard at once, but its result shows only after a step.
            game.Web("restore");
            game.Step();
            Assert.Contains("[store] restore", game.Heard);
            Assert.Equal(NotBought, Popup(game));
            game.Ok();
            Assert.Null(Popup(game));
            Assert.Contains(WebView, game.Show());

            // PreMenu's RestoreButton gives the same popup and takes clicks again after OK.
            game.Web("back");
            game.Click("RestoreButton");
            game.Step();
            Assert.Equal(NotBought, Popup(game));
            game.Ok();
            Assert.Null(Popup(game));
            Assert.True(game.Click("RestoreButton"));
        }

        [Fact]
        public void ABoughtProductUnlocksTheGameWhichThenStartsOnMenu()
        {
            // Two games share one fresh prefs file, so the second one shows that the unlock
            // persists: it starts on Menu.
            string prefs = Play.NewPrefsFile();
            Game game = new Game(prefs, 1);
            Open(game, "ParentsCorner");
            // Marking the SKU bought before the request makes the store report success, which
            // unlocks and moves to Menu after one step.
            OnePF.OpenIAB.TestMarkBought(StoreManager.FULL_VERSION_SKU);
            game.Web("getFullVersion");
            game.Step();
            Assert.True(UnityEngine.Object.FindObjectOfType<VersionManager>().IsUnlocked());
            Assert.Equal("Menu", Game.Panel());
            Assert.DoesNotContain(WebView, game.Show());

            new Game(prefs, 1);
            Assert.Equal("Menu", Game.Panel());
        }

        [Fact]
        public void ARestoredPurchaseSaysSoOnBothScreensAndOkGoesToMenu()
        {
            // The same successful restore is tried from the web view and from PreMenu's button; in
            // both cases OK leads to Menu with the game unlocked.
            foreach (string screen in new string[] { "FullVersionPresentation", "PreMenu" })
            {
                Game game = Play.NewGame();
                OnePF.OpenIAB.TestMarkBought(StoreManager.FULL_VERSION_SKU);
                if (screen == "PreMenu")
                {
                    game.Click("RestoreButton");
                }
                else
                {
                    Open(game, "PreMenu");
                    game.Web("restore");
                }
                game.Step();
                Assert.StartsWith("Vos achats ont été restaurés.", Popup(game));
                game.Ok();
                Assert.Equal("Menu", Game.Panel());
                Assert.True(UnityEngine.Object.FindObjectOfType<VersionManager>().IsUnlocked());
            }
        }

        [Fact]
        public void RestoreErrorsShowTheirTextOnBothScreens()
        {
            // Each failure message carries a response code: 42 gives the not-bought text, 1 and 6
            // the try-again text.
            string[] errors = { "(response code: 42)", "(response code: 1)", "(response code: 6)" };
            string[] texts = { NotBought, TryAgain, TryAgain };
            foreach (string screen in new string[] { "FullVersionPresentation", "PreMenu" })
            {
                Game game = screen == "PreMenu" ? Play.NewGame() : OpenFrom("PreMenu");
                for (int i = 0; i < errors.Length; i++)
                {
                    // The failure is armed before each restore, and after OK the panel is still
                    // the screen the restore came from.
                    OnePF.OpenIAB.TestFailRestore("Restore failed " + errors[i]);
                    if (screen == "PreMenu")
                    {
                        game.Click("RestoreButton");
                    }
                    else
                    {
                        game.Web("restore");
                    }
                    game.Step();
                    Assert.Equal(texts[i], Popup(game));
                    game.Ok();
                    Assert.Null(Popup(game));
                    Assert.Equal(screen, Game.Panel());
                }
            }
        }
    }
}
