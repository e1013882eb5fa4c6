// The full-version presentation (FullVersionPresentation): its web view (from WebViewAccessor), the home
// button shown while the web view is hidden, the black filter and its own parental gate, which goes with the panel.
using Selbenix.Framework;
using UnityEngine;

namespace Player
{
    public static class FullVersionPresentationPanel
    {
        public static GameObject Build(Transform parent)
        {

            GameObject panel = SceneKit.Panel(parent, "FullVersionPresentation");
            FullVersionPresentationManager manager = panel.AddComponent<FullVersionPresentationManager>();
            manager.m_lockPanel = ParentalGate.Build(panel.transform);
            manager.m_testActivityLevel = "TestActivity";
            manager.m_soundBack = "back";
            manager.m_homeButton = SceneKit.Button(panel.transform, "HomeButton");
            manager.m_blackFilterPanel = SceneKit.Obj(panel.transform, "BlackFilter", typeof(UIPanel));
            return panel;
        }
    }
}
