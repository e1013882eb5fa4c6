// The pre-home screen (PreMenu): test, unlock, restore and parents' corner buttons.
using Selbenix.Framework;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the pre-home screen: a PreMenuManager with test, unlock, restore and parents' corner
    /// buttons, plus a lock manager given by the caller.
    /// </summary>
    public static class PreMenuPanel
    {
        public static GameObject Build(Transform parent, LockPanelManager gate)
        {
            GameObject panel = SceneKit.Panel(parent, "PreMenu");
            PreMenuManager manager = panel.AddComponent<PreMenuManager>();
            // The gate is not built here but passed in, so its owner decides which lock manager
            // this screen shares.
            manager.m_lockManager = gate;
            manager.m_testButton = SceneKit.Button(panel.transform, "TestButton");
            manager.m_unlockButton = SceneKit.Button(panel.transform, "UnlockButton");
            manager.m_restoreButton = SceneKit.Button(panel.transform, "RestoreButton");
            manager.m_parentsCornerButton = SceneKit.Button(panel.transform, "ParentsCornerButton");
            return panel;
        }
    }
}
