/*
 * Two tests open the hidden test activity on a started game and check piece recognition in the
 * lite and full editions. The others use Load to build an object under "UI Root/Content", attach
 * components with their fields set by hand, finish loading and run a frame before checking. Load
 * resets the engine, the store stub and PlayerPrefs first, so the tests share no state. Click and
 * Step advance the engine by one Game.FrameTime each, so a component's frame code runs between a
 * press and its release.
 */
using System;
using System.Collections.Generic;
using Player;
using Selbenix.Framework;
using Selbenix.Framework.Interface;
using Selbenix.Framework.Interface.Button;
using Selbenix.Framework.Interface.Image;
using UnityEngine;
using Xunit;

namespace PlusOuMoins.Tests
{
    public class ComponentsTests
    {
        // The test activity: no screen of the game leads to it (FullVersionPresentation goes there only
        // after "ActivityAddition", which every way into it overwrites), so the tests open it by its name.
        private static Game TestActivity(Game game)
        {
            // The panel is opened by name, and one frame lets the change take effect.
            UnityEngine.Object.FindObjectOfType<PanelManager>().ChangePanel("TestActivity");
            game.Step();
            return game;
        }

        [Fact]
        public void APieceSaysItsDigitOnceAndShowsItsImageAtItsCentreUpToThreeInTheLiteEdition()
        {
            Game game = TestActivity(Play.NewGame());
            Vector2[] feet = Play.PieceFeet(3, 400, 200);
            game.Touch(feet);
            game.Wait(1);
            Assert.Single(game.Heard, "[sound] 3");
            // Single above means the digit is spoken only once, even though the game waited a
            // second with the feet still down.
            Assert.Contains("sprite UI Root/Camera/Image(Clone): 3-image", game.Show());
            Assert.Contains("label UI Root/Content/TestActivity/Version: Lite version", game.Show());
            Vector3 at = UnityEngine.Object.FindObjectOfType<Camera>().WorldToScreenPoint(DummyActivity.s_image.transform.position);
            // The image's screen position is the mean of the three feet, compared to two decimal
            // places.
            Assert.Equal((feet[0].x + feet[1].x + feet[2].x) / 3f, at.x, 2);
            Assert.Equal((feet[0].y + feet[1].y + feet[2].y) / 3f, at.y, 2);

            // In the lite edition a 4 is neither spoken nor shown, and the image of 3 stays.
            game.Touch(Play.PieceFeet(4, 400, 200));
            Assert.DoesNotContain("[sound] 4", game.Heard);
            Assert.Contains("sprite UI Root/Camera/Image(Clone): 3-image", game.Show());
        }

        [Fact]
        public void UnlockedEveryDigitIsShownAndTheNewImageReplacesTheLast()
        {
            Game game = TestActivity(Play.UnlockedGame());
            game.Touch(Play.PieceFeet(2, 300, 200));
            game.Touch(Play.PieceFeet(9, 600, 300));
            game.Step();
            Assert.Contains("[sound] 9", game.Heard);
            List<string> shown = game.Show();
            Assert.Contains("label UI Root/Content/TestActivity/Version: Full version", shown);
            Assert.Contains("sprite UI Root/Camera/Image(Clone): 9-image", shown);
            // In the unlocked game the 9's image replaces the 2's, so only one image is left.
            Assert.DoesNotContain("sprite UI Root/Camera/Image(Clone): 2-image", shown);
        }

        // The other components, each attached to an object of the scene as the editor would hold it.
        private static GameObject Load(Action<GameObject> build)
        {
            Engine.Reset();
            // This clears the bought products, the forced restore error, pending store answers and
            // every store event subscriber.
            OpenIABEventManager.Reset();
            PlayerPrefs.UseFile(Play.NewPrefsFile());
            // The scene and the tested object are built between BeginLoad and EndLoad; the Step
            // after loading runs the first frame.
            Engine.BeginLoad();
            Scene.Build();
            GameObject go = SceneKit.Obj(Game.Find("UI Root/Content").transform, "Tested");
            build(go);
            Engine.EndLoad();
            Step();
            return go;
        }

        private static void Step()
        {
            Engine.Step(Game.FrameTime);
        }

        private static void Click(Component button)
        {
            UICamera.Press(button.gameObject);
            Step();
            // The second argument of Release is true for this press.
            UICamera.Release(button.gameObject, true);
            Step();
        }

        private static void Shown(GameObject shown, GameObject hidden)
        {
            Assert.True(shown.activeSelf);
            Assert.False(hidden.activeSelf);
        }

        [Fact]
        public void OrientedPanelFollowsTheScreensOrientationAndLockPanelTheVersion()
        {
            GameObject go = Load(delegate(GameObject g) {
                OrientedPanel oriented = SceneKit.Obj(g.transform, "Oriented").AddComponent<OrientedPanel>();
                oriented.m_portraitElement = SceneKit.Obj(oriented.transform, "Portrait");
                oriented.m_landscapeElement = SceneKit.Obj(oriented.transform, "Landscape");
                LockPanel locking = SceneKit.Obj(g.transform, "Lock").AddComponent<LockPanel>();
                locking.m_lockedVersionPanel = SceneKit.Obj(locking.transform, "Locked");
                locking.m_unlockedVersionPanel = SceneKit.Obj(locking.transform, "Unlocked");
            });
            OrientedPanel panel = go.GetComponentInChildren<OrientedPanel>();
            LockPanel lockPanel = go.GetComponentInChildren<LockPanel>();
            // At the start the landscape element and the locked version are the ones shown.
            Shown(panel.m_landscapeElement, panel.m_portraitElement);
            Shown(lockPanel.m_lockedVersionPanel, lockPanel.m_unlockedVersionPanel);

            Screen.orientation = ScreenOrientation.Portrait;
            // The stub store sells only products marked bought. Its answer is raised on a later
            // frame by OpenIABEventManager's Update, so the Step below is needed to deliver it.
            OnePF.OpenIAB.TestMarkBought(StoreManager.FULL_VERSION_SKU);
            StoreManager.BuyFullVersion();
            Step();
            // The lock panel is switched off and on again, and the next frame is expected to show
            // the unlocked version.
            lockPanel.gameObject.SetActive(false);
            lockPanel.gameObject.SetActive(true);
            Step();
            Shown(panel.m_portraitElement, panel.m_landscapeElement);
            Shown(lockPanel.m_unlockedVersionPanel, lockPanel.m_lockedVersionPanel);
        }

        [Fact]
        public void CustomRatioPositioningPlacesByScreenSizeAndResolutionMultiplier()
        {
            GameObject go = Load(delegate(GameObject g) {
                g.AddComponent<CustomRatioPositioning>().m_margins = new Vector3(0.1f, 0.2f, 3f);
            });
            // On 1280x800, x and y are the margins' shares of width and height: 0.1 × 1280 = 128
            // and 0.2 × 800 = 160. z keeps 3.
            Assert.Equal(new Vector3(128, 160, 3), go.transform.localPosition);
            Screen.width = 2048;
            Screen.height = 1536;
            Step();
            // The values expected after the screen changes to 2048x1536 and a frame runs.
            Assert.Equal(new Vector3(102, 153, 1), go.transform.localPosition);
        }

        [Fact]
        public void AnchorDestructorRemovesItsCustomAnchorAndItself()
        {
            Type[] anchors = { typeof(CustomAnchor1), typeof(CustomAnchor2), typeof(CustomAnchor3), typeof(CustomAnchor4), typeof(CustomAnchor5) };
            GameObject go = Load(delegate(GameObject g) {
                foreach (Type anchor in anchors)
                {
                    // Each anchor type gets its own object, together with an AnchorDestructor.
                    SceneKit.Obj(g.transform, anchor.Name, anchor, typeof(AnchorDestructor));
                }
            });
            foreach (Type anchor in anchors)
            {
                GameObject anchored = Game.Find("Tested/" + anchor.Name);
                // After loading, both the anchor and the destructor are gone from every object.
                Assert.Null(anchored.GetComponent<UIAnchor>());
                Assert.Null(anchored.GetComponent<AnchorDestructor>());
            }
        }

        [Fact]
        public void AnimatedImagePlaysItsClipAndDestroysItselfOnlyWhenAsked()
        {
            GameObject go = Load(delegate(GameObject g) {
                SceneKit.Obj(g.transform, "Kept", typeof(Animation), typeof(AnimatedImage));
                SceneKit.Obj(g.transform, "Destroyed", typeof(Animation), typeof(AnimatedImage)).GetComponent<AnimatedImage>().m_destroyOnFinish = true;
            });
            foreach (AnimatedImage image in go.GetComponentsInChildren<AnimatedImage>())
            {
                image.SetAnimation(new AnimationClip("pop", 0.5f));
                image.Launch();
            }
            // After one frame both images still exist; the clips last 0.5 seconds.
            Step();
            Assert.Equal(2, go.GetComponentsInChildren<AnimatedImage>().Length);
            Engine.Step(0.5f);
            Step();
            // Only the image with m_destroyOnFinish left set to false survives its clip.
            AnimatedImage kept = Assert.Single(go.GetComponentsInChildren<AnimatedImage>());
            Assert.Equal("Kept", kept.name);
        }

        [Fact]
        public void MovingAnimationScriptScalesOnPressAndBackOnRelease()
        {
            GameObject go = Load(delegate(GameObject g) {
                g.AddComponent<BoxCollider>();
                g.AddComponent<MovingAnimationScript>();
                g.transform.localScale = new Vector3(30, 340, 1);
            });
            UICamera.Press(go);
            // Pressing scales x and y by 1.5: 30 × 1.5 = 45 and 340 × 1.5 = 510. z stays 1.
            Assert.Equal(new Vector3(45, 510, 1), go.transform.localScale);
            UICamera.Release(go, true);
            // Releasing restores the exact starting scale.
            Assert.Equal(new Vector3(30, 340, 1), go.transform.localScale);
        }

        [Fact]
        public void ConstellationMakerLaysOutNImagesAtItsPositionsAndAnimatesOne()
        {
            GameObject go = Load(delegate(GameObject g) { g.AddComponent<ConstellationMaker>(); });
            ConstellationMaker maker = go.GetComponent<ConstellationMaker>();
            // The second call replaces the first, since four images remain and not seven.
            maker.MakeConstellation(3, true);
            maker.MakeConstellation(4, true);
            Step();
            LocalizedImage[] images = go.GetComponentsInChildren<LocalizedImage>();
            Assert.Equal(4, images.Length);
            // The fourth image sits at its own position, with a bottom-left pivot.
            Assert.Equal(new Vector3(160, 300, 0), images[3].transform.localPosition);
            Assert.Equal(UIWidget.Pivot.BottomLeft, images[3].m_sprite.pivot);
            maker.AnimateImage(1);
            Assert.Equal("snail", images[0].m_sprite.spriteName);
            // Only the image asked for gets the animated sprite; the first keeps the still one.
            Assert.Equal("snail-anime", images[1].m_sprite.spriteName);
        }

        [Fact]
        public void ActivityManagerModeButtonCyclesFreeAndChallengeAndHomeOpensMenu()
        {
            GameObject go = Load(delegate(GameObject g) {
                ActivityManager manager = g.AddComponent<ActivityManager>();
                manager.m_homeButton = SceneKit.Button(g.transform, "Home");
                manager.m_modeButton = SceneKit.StateButton(g.transform, "Mode");
                manager.m_freeModeImage = "FreeModeOn";
                manager.m_challengeModeImage = "Challenge1ModeOn";
            });
            ActivityManager activity = go.GetComponent<ActivityManager>();
            // The manager starts in free mode. Each click of the mode button switches between free
            // and challenge, and in challenge the button's background is Challenge1ModeOn.
            Assert.Equal(ActivityManager.FREE_MODE, activity.GetCurrentMode());
            Click(activity.m_modeButton);
            Assert.Equal(ActivityManager.CHALLENGE_MODE, activity.GetCurrentMode());
            Assert.Equal("Challenge1ModeOn", activity.m_modeButton.m_background.m_sprite.spriteName);
            Click(activity.m_modeButton);
            Assert.Equal(ActivityManager.FREE_MODE, activity.GetCurrentMode());

            Click(activity.m_homeButton);
            Assert.Equal("Menu", Game.Panel());
            // Home opens the menu and stores ActivityAddition as the previous screen.
            Assert.Equal("ActivityAddition", PlayerPrefs.GetString("PlayerPrefsPreviousScreen"));
        }

        [Fact]
        public void GameController2ListsTheTableDevicesAndDesinitForgetsTheCalibration()
        {
            Play.NewGame();
            GameController2 detection = UnityEngine.Object.FindObjectOfType<GameController2>();
            // The local device list holds a table label and not a model that only the pixel
            // service knows.
            Assert.Contains("Galaxy Tab 4 10.1", detection.getListDeviceOnLocal());
            Assert.DoesNotContain("Nexus 7", detection.getListDeviceOnLocal());
            detection.Desinit();
            Assert.False(detection.IsInitialized());
            // Desinit clears the initialized state and deletes both pixel keys.
            Assert.False(PlayerPrefs.HasKey("hauteur_pixel") || PlayerPrefs.HasKey("largeur_pixel"));
        }
    }
}
