// The test activity (named by FullVersionPresentation's m_testActivityLevel): a piece found on the
// screen says its digit and shows its image at the piece's centre; the label tells the edition.
using UnityEngine;

namespace Player
{
    public static class TestActivityPanel
    {
        public static GameObject Build(Transform parent)
        {
            GameObject panel = SceneKit.Panel(parent, "TestActivity");
            DummyActivity activity = panel.AddComponent<DummyActivity>();
            activity.m_label = SceneKit.Label(panel.transform, "Version", "Lite version");
            panel.AddComponent<TestActivity>();
            return panel;
        }
    }
}
