/*
 * Drives the parents' corner screen through the Game harness and checks the active panel, the
 * shown web view's url and the lines recorded in Heard. Each test reaches the corner by passing
 * the parental gate, from the pre-home screen or, once unlocked, from Menu. It then clicks, types
 * or sends web-view messages. The newsletter tests point the manager's NEWSLETTER_URL at a
 * LocalServer. They then poll the manager's private request flag, so the background post has
 * finished before they assert. While a cloud or the invalid-address popup is open, the web view is
 * hidden and the corner's own buttons don't take clicks.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Player;
using Selbenix.Framework;
using Servers;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    public class ParentsCornerTests
    {
        /// <summary>
        /// Recorded only after a newsletter post is answered, so the tests use its presence or
        /// absence to tell a counted post from a refused or unanswered one.
        /// </summary>
        private const string NewsletterEvent = "[analytics] event interaction/click/coinparents_newsletter_clic";
        /// <summary>
        /// Listed by game.Show() only while the invalid-address popup is open.
        /// </summary>
        private const string BadEmail = "popup: Cette adresse e-mail n'est pas valide.";

        /// <summary>From the pre-home screen, behind the parental gate: the parents' corner.</summary>
        private static Game Corner()
        {
            Game game = Play.NewGame();
            game.Click("PreMenu/ParentsCornerButton");
            Play.PassGate(game);
            // Cleared after the gate so each assertion on Heard sees only the lines that the
            // test's own actions cause.
            game.Heard.Clear();
            return game;
        }

        private static ParentsCornerManager Manager()
        {
            // Looked up by scene path on every call, because each test builds a new Game and a
            // cached component would belong to an earlier scene.
            return Game.Find("ParentsCorner").GetComponent<ParentsCornerManager>();
        }

        private static string ShownWebView()
        {
            UniWebView view = Game.ShownWebView();
            // Null when no web view is shown, so Assert.Null on this value checks that the web
            // view was taken away.
            return view == null ? null : view.url;
        }

        /// <summary>Frames run until the newsletter's thread has its answer (or gave up), then one more.</summary>
        private static void AwaitNewsletter(Game game)
        {
            // The private m_requestInProgress flag is read by reflection because it is the only
            // sign that the request thread has finished.
            System.Reflection.FieldInfo inProgress = typeof(ParentsCornerManager).GetField("m_requestInProgress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Stopwatch clock = Stopwatch.StartNew();
            // Each round sleeps 5 ms to give the request thread time, then steps a frame. The
            // 10-second cap keeps an unanswered post from hanging the test.
            while ((bool)inProgress.GetValue(Manager()) && clock.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(5);
                game.Step();
            }
            // One further frame runs after the flag drops, before the caller asserts.
            game.Step();
        }

        [Theory]
        [InlineData("home")]
        [InlineData("back key")]
        [InlineData("escape")]
        public void LeavingWhileLockedGoesToPreMenuAndTakesTheWebViewAway(string way)
        {
            Game game = Corner();
            // Whichever way is used, the locked game must land on PreMenu with no web view left
            // shown. The back-key case sends key code 4 through game.Key.
            if (way == "home")
            {
                game.Click("ParentsCorner/HomeButton");
            }
            else if (way == "back key")
            {
                game.Key(4);
            }
            else
            {
                game.Escape();
            }
            Assert.Equal("PreMenu", Game.Panel());
            Assert.Null(ShownWebView());
        }

        [Fact]
        public void HomeGoesToMenuWhenUnlocked()
        {
            // UnlockedGame restarts on Menu, so here the Home button returns to Menu instead of
            // PreMenu.
            Game game = Play.UnlockedGame();
            game.Click("Menu/ParentsCornerButton");
            Play.PassGate(game);
            Assert.Equal("ParentsCorner", Game.Panel());
            game.Click("ParentsCorner/HomeButton");
            Assert.Equal("Menu", Game.Panel());
        }

        [Fact]
        public void BuyFullOpensTheFullVersionPresentationWhoseBackShowsTheCornersPageAgain()
        {
            Game game = Corner();
            game.Click("ParentsCorner/BuyFullButton");
            Assert.Equal("FullVersionPresentation", Game.Panel());
            // The corner stores itself as the previous screen, which is where the presentation's
            // back returns.
            Assert.Equal("ParentsCorner", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));
            Assert.Contains("[analytics] event interaction/click/application_presfull_acces", game.Heard);
            Assert.Equal("Web/FullVersionPresentation", ShownWebView());

            // The "back" message needs one frame before the corner's page is shown again.
            game.Web("back");
            game.Step();
            Assert.Equal("Web/ParentsCorner", ShownWebView());
            game.Heard.Clear();
            game.Web("link?url=example.org");
            Assert.Equal(new List<string> { "[url] http://example.org" }, game.Heard);
        }

        [Fact]
        public void IdeaFacebookAndTwitterOpenTheirLinks()
        {
            Game game = Corner();
            game.Click("ParentsCorner/IdeaButton");
            game.Click("ParentsCorner/FacebookButton");
            game.Click("ParentsCorner/TwitterButton");
            // Only url lines are compared, since clicks may record other lines too.
            Assert.Equal(new List<string> { "[url] https://www.studio.example/catalogue", "[url] https://www.facebook.com/examplestudio", "[url] https://twitter.com/examplestudio" },
                game.Heard.FindAll(delegate(string line) { return line.StartsWith("[url]"); }));
        }

        [Fact]
        public void HappyOpensThePositiveCloudWhoseRateButtonOpensTheStore()
        {
            Game game = Corner();
            game.Click("ParentsCorner/HappyButton");
            Assert.True(Game.Find("ParentsCorner/PositiveCloud").activeSelf);
            Assert.Null(ShownWebView());
            // Click returns false because the corner's Home button doesn't take the click while
            // the cloud is up.
            Assert.False(game.Click("ParentsCorner/HomeButton"));
            game.Click("PositiveCloud/RateButton");
            Assert.Contains("[url] market://details?id=com.studio.plusoumoins.lite", game.Heard);

            game.Click("PositiveCloud/ExitButton");
            Assert.False(Game.Find("ParentsCorner/PositiveCloud").activeSelf);
            // Closing the cloud brings the corner's web page back and makes Home clickable again.
            Assert.Equal("Web/ParentsCorner", ShownWebView());
            Assert.True(game.Click("ParentsCorner/HomeButton"));
        }

        [Theory]
        [InlineData("NeutralButton")]
        [InlineData("SadButton")]
        public void NeutralAndSadOpenTheProblemCloudWhoseContactButtonWritesAMail(string button)
        {
            // The neutral and sad buttons share the problem cloud, never the positive one, and
            // block the other face buttons until it is closed.
            Game game = Corner();
            game.Click("ParentsCorner/" + button);
            Assert.True(Game.Find("ParentsCorner/ProblemCloud").activeSelf);
            Assert.False(Game.Find("ParentsCorner/PositiveCloud").activeSelf);
            Assert.False(game.Click("ParentsCorner/HappyButton"));
            game.Click("ProblemCloud/ContactButton");
            Assert.Contains("[url] mailto:contact@studio.example", game.Heard);

            game.Click("ProblemCloud/ExitButton");
            Assert.False(Game.Find("ParentsCorner/ProblemCloud").activeSelf);
            Assert.True(game.Click("ParentsCorner/HappyButton"));
        }

        [Fact]
        public void AValidAddressIsPostedAndTheAwaitedAnswerIsCounted()
        {
            using (LocalServer server = LocalServer.Start(0))
            {
                Game game = Corner();
                // The url is switched before the click, so the post goes to the local server.
                Manager().NEWSLETTER_URL = server.NewsletterUrl;
                game.Type("ParentsCorner/MailInput", "parent@mail.example");
                game.Click("ParentsCorner/MailButton");
                // The thank-you text is on the field's label right after the click, before any
                // answer has come back.
                Assert.Contains("label UI Root/Content/ParentsCorner/MailInput/Label: Merci ! Votre inscription est prise en compte.", game.Show());
                AwaitNewsletter(game);
                Assert.Contains(NewsletterEvent, game.Heard);
            }
        }

        [Fact]
        public void ARefusedOrUnansweredPostIsNotCounted()
        {
            // No using block here, because the server is stopped halfway through the test.
            LocalServer server = LocalServer.Start(0);
            Game game = Corner();
            Manager().NEWSLETTER_URL = server.NewsletterUrl;
            // An address with two '@' signs. The final assertion shows it raised no
            // invalid-address popup, so it was posted, and the server refused it.
            game.Type("ParentsCorner/MailInput", "parent@home@mail.example");
            game.Click("ParentsCorner/MailButton");
            AwaitNewsletter(game);

            // With the server stopped, the second, well-formed address gets no answer, and the
            // wait ends on failure or on the 10-second cap.
            server.Stop();
            game.Type("ParentsCorner/MailInput", "parent@mail.example");
            game.Click("ParentsCorner/MailButton");
            AwaitNewsletter(game);
            Assert.DoesNotContain(NewsletterEvent, game.Heard);
            Assert.DoesNotContain(BadEmail, game.Show());
        }

        [Fact]
        public void AnInvalidAddressShowsThePopUpAndResetsTheField()
        {
            Game game = Corner();
            // With no '@', the popup opens, the field's label goes back to its placeholder, the
            // web view is hidden and Home is blocked.
            game.Type("ParentsCorner/MailInput", "parent at mail");
            game.Click("ParentsCorner/MailButton");
            List<string> shown = game.Show();
            Assert.Contains(BadEmail, shown);
            Assert.Contains("label UI Root/Content/ParentsCorner/MailInput/Label: email...", shown);
            Assert.Null(ShownWebView());
            Assert.False(game.Click("ParentsCorner/HomeButton"));

            // Ok closes the popup, which restores the web view and Home.
            game.Ok();
            Assert.DoesNotContain(BadEmail, game.Show());
            Assert.Equal("Web/ParentsCorner", ShownWebView());
            Assert.True(game.Click("ParentsCorner/HomeButton"));
        }

        [Fact]
        public void ALinkFromTheWebViewOpensItsUrlAndSendsItsLabel()
        {
            Game game = Corner();
            game.Web("link?url=www.studio.example/jeux&analytics=coinparents_jeux");
            Assert.Equal(new List<string> { "[url] http://www.studio.example/jeux", "[analytics] event interaction/click/coinparents_jeux" }, game.Heard);
        }

        [Fact]
        public void OnlyLinksAreFollowedOnceAndOnlyALabelIsSent()
        {
            Game game = Corner();
            // Leaving and re-entering the corner must not make a link open twice. A "back" message
            // in the corner itself records nothing, so exactly one url line is expected.
            game.Click("ParentsCorner/HomeButton");
            game.Click("PreMenu/ParentsCornerButton");
            Play.PassGate(game);
            game.Heard.Clear();
            game.Web("back");
            game.Web("link?url=www.studio.example");
            Assert.Equal(new List<string> { "[url] http://www.studio.example" }, game.Heard);
        }
    }
}
