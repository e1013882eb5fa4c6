// The one scene of the game, as the Unity editor would hold it: the objects, their components and the
// references that the inspector would set. Each panel (screen) is built in Panels/.
using System.Collections.Generic;
using Selbenix.Framework;
using Selbenix.Framework.GoogleAnalytics;
using Selbenix.Framework.Interface;
using Selbenix.Framework.Interface.Image;
using Selbenix.Framework.Localisation;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds every object of the scene in one pass; the panel list order is the order handed to
    /// PanelManager.
    /// </summary>
    public static class Scene
    {
        public static void Build()
        {
            GameObject imagePrefab = SceneKit.Obj(null, "Image", typeof(UISprite));
            imagePrefab.AddComponent<LocalizedImage>().m_sprite = imagePrefab.GetComponent<UISprite>();
            // Registered so that a load of "Image" from Resources gives this sprite with its
            // LocalizedImage.
            Resources.RegisterPrefab("Image", imagePrefab);

            // NGUI's root: one unit under it is one pixel of the screen.
            GameObject root = SceneKit.Obj(null, "UI Root");
            // With a screen 800 pixels high the scale is 0.0025, so the screen's 800 units of
            // height span 2 world units.
            root.transform.localScale = Vector3.one * (2f / Screen.height);
            SceneKit.Obj(root.transform, "Camera", typeof(Camera), typeof(UICamera));
            // Every panel is parented under Content, which carries the ResolutionManager.
            Transform content = SceneKit.Obj(root.transform, "Content", typeof(ResolutionManager)).transform;

            GameObject managers = SceneKit.Obj(null, "Managers");
            managers.AddComponent<Analytics>().enabled = false;
            AnalyticsInitializer analytics = managers.AddComponent<AnalyticsInitializer>();
            analytics.m_fullVersionAnalyticsID = "UA-00000000-1";
            analytics.m_liteVersionAnalyticsID = "UA-00000000-2";
            // The scene starts as the lite edition.
            managers.AddComponent<VersionManager>().m_isFullVersion = false;
            managers.AddComponent<LocalizedAssetsManager>();
            managers.AddComponent<TextureManager>();
            managers.AddComponent<SceneManager>().m_backgroundMusic = "music";
            managers.AddComponent<WebViewAccessor>();
            // Store answers are queued and only raised from this object's Update, so without it no
            // purchase or restore would complete.
            SceneKit.Obj(null, "OpenIABEventManager", typeof(OpenIABEventManager));

            GameObject detection = SceneKit.Obj(null, "GameController2");
            detection.AddComponent<GameController2>().configFile = Resources.Load<TextAsset>("Config/DeviceConfig");
            CheckConfigOnServerAppliFull pixelService = detection.AddComponent<CheckConfigOnServerAppliFull>();
            // PLUSOUMOINS_PIXEL_SERVICE_URL overrides the server address; without it the component
            // keeps its own default.
            pixelService.m_serverUrl = System.Environment.GetEnvironmentVariable("PLUSOUMOINS_PIXEL_SERVICE_URL") ?? pixelService.m_serverUrl;

            // The gate is built before the panels because PreMenu and Menu take it.
            LockPanelManager gate = ParentalGate.Build(content);
            List<GameObject> panels = new List<GameObject>();
            panels.Add(PreMenuPanel.Build(content, gate));
            panels.Add(MenuPanel.Build(content, gate));
            panels.Add(SettingsPanel.Build(content));

            panels.Add(ParentsCornerPanel.Build(content));

            panels.Add(FullVersionPresentationPanel.Build(content));

            panels.Add(UnlockApplicationPanel.Build(content));

            panels.Add(ActivityAdditionPanel.Build(content));

            panels.Add(ActivitySubtractionPanel.Build(content));
            panels.Add(TestActivityPanel.Build(content));

            // Panels made with SceneKit.Panel start hidden; PanelManager switches between them by
            // name, as UnlockApplicationManager does with "PreMenu".
            managers.AddComponent<PanelManager>().m_panels = panels.ToArray();
        }
    }
}
