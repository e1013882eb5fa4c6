/*
 * Shows the unlocked or the locked panel according to VersionManager.IsUnlocked(), and hides the
 * other. The check runs in Start and whenever the object is enabled. Missing panel references are
 * skipped. With no VersionManager in the scene, both panels keep their current state.
 */
using UnityEngine;

namespace Selbenix.Framework.Interface
{
    public class LockPanel : MonoBehaviour
    {
        private VersionManager m_versionManager;
        public GameObject m_unlockedVersionPanel;
        public GameObject m_lockedVersionPanel;

        // Use this for initialization
        void Start()
        {
            ChoosePanel();
        }
        /// <summary>
        /// Unity runs OnEnable before Start on first activation, so ChoosePanel runs twice then.
        /// </summary>
        void OnEnable()
        {
            ChoosePanel();
        }
        void ChoosePanel()
        {
            // The lookup runs on every call, so a VersionManager that appears later is picked up
            // on the next enable.
            m_versionManager = FindObjectOfType<VersionManager>();
            if (m_versionManager != null)
            {
                if (m_versionManager.IsUnlocked())
                {
                    if (m_unlockedVersionPanel != null)
                    {
                        m_unlockedVersionPanel.SetActive(true);
                    }
                    if (m_lockedVersionPanel != null)
                    {
                        m_lockedVersionPanel.SetActive(false);
                    }
                }
                else
                {
                    if (m_lockedVersionPanel != null)
                    {
                        m_lockedVersionPanel.SetActive(true);
                    }
                    if (m_unlockedVersionPanel != null)
                    {
                        m_unlockedVersionPanel.SetActive(false);
                    }
                }
            }
        }
    }
}
