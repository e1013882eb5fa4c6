/*
 * Looks up a localized resource name through the scene's LocalizedAssetsManager and loads the
 * matching AudioClip from Resources. It reloads when the name changes and again on RefreshElement.
 */
using System;
using UnityEngine;
using Selbenix.Framework.Localisation;
using Selbenix.Framework;

namespace Selbenix.Framework.Audio
{
    public class LocalizedAudioResource : LocalizedElement
    {
        private LocalizedAssetsManager m_assetManager;
        /// <summary>
        /// Empty means no name is set yet, and loadResource skips loading while it stays empty.
        /// </summary>
        private string m_resourceName = string.Empty;
        private AudioClip m_clip;

        // Use this for initialization
        void Start()
        {
            m_assetManager = FindObjectOfType<LocalizedAssetsManager>();
            if (m_assetManager == null)
            {
                Debug.LogError("No LocalizedAssetsManager found in the scene");
            }
            loadResource();
        }

        public AudioClip GetClip()
        {
            return m_clip;
        }

        /// <summary>
        /// If this is called before Start, the manager is still null, so nothing loads here and
        /// Start does the load.
        /// </summary>
        public void SetResourceName(string res)
        {
            m_resourceName = res;
            loadResource();
        }

        private void loadResource()
        {   
            // If the manager or the name is missing, m_clip keeps whatever clip it already held.
            if (m_assetManager != null
                && !m_resourceName.Equals(string.Empty))
            {
                LocalizedAssetsManager.Resource res = m_assetManager.GetResource(m_resourceName);
                if (res != null)
                {
                    m_clip = Resources.Load<AudioClip>(res.resourceName);
                }
                else
                {
                    // An unknown name clears the clip, so GetClip returns null.
                    m_clip = null;
                }
            }
        }

        public override void RefreshElement()
        {   
            loadResource();
        }
    }
}
