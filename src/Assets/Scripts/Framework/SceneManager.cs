/*
 * Starts a scene's localised background music. Start finds the LocalizedAssetsManager, initialises
 * it if needed and attaches a LocalizedAudioResource. If the clip isn't available yet, Update
 * refreshes the resource each frame until it is, then plays it looping. m_isInitialized records
 * that the music has started or that none is configured.
 */
namespace Selbenix.Framework
{
    using System;
    using UnityEngine;
    using Selbenix.Framework.Localisation;
    using Selbenix.Framework.Audio;

    public class SceneManager : MonoBehaviour
    {
        public string m_backgroundMusic;
        private LocalizedAssetsManager m_assetsManager;
        private LocalizedAudioResource m_backgroundMusicResource;
        /// <summary>
        /// Stays false while the clip is pending. With no LocalizedAssetsManager it also stays
        /// false, but Update then does nothing.
        /// </summary>
        private bool m_isInitialized = false;

        private void Start()
        {
            this.m_assetsManager = FindObjectOfType<LocalizedAssetsManager>();
            if (m_assetsManager != null)
            {
                if (!this.m_assetsManager.IsInitialized())
                {
                    this.m_assetsManager.Initialize();
                }
                this.m_backgroundMusicResource = base.gameObject.AddComponent<LocalizedAudioResource>();
                if (!this.m_backgroundMusic.Equals(string.Empty))
                {
                    this.m_backgroundMusicResource.SetResourceName(this.m_backgroundMusic);
                    if (this.m_backgroundMusicResource.GetClip() != null)
                    {
                        SoundPlayer.PlayBackgroundClip(this.m_backgroundMusicResource.GetClip(), true);
                        // With the sound preference at 0 the clip is still set as the background
                        // music but paused at once; an unset preference counts as on.
                        if (PlayerPrefs.GetInt("PlayerPrefsSoundOn", 1) == 0)
                        {
                            SoundPlayer.PauseMusic();
                        }
                        this.m_isInitialized = true;
                    }
                }
                else
                {
                    // An empty name needs no clip, so the scene counts as initialised straight
                    // away.
                    this.m_isInitialized = true;
                }
            }
        }

        private void Update()
        {
            // Retry for a clip that was not ready in Start, with the same play-then-pause logic.
            if (!this.m_isInitialized && this.m_assetsManager != null)
            {
                this.m_backgroundMusicResource.RefreshElement();
                if (this.m_backgroundMusicResource.GetClip() != null)
                {
                    SoundPlayer.PlayBackgroundClip(this.m_backgroundMusicResource.GetClip(), true);
                    if (PlayerPrefs.GetInt("PlayerPrefsSoundOn", 1) == 0)
                    {
                        SoundPlayer.PauseMusic();
                    }
                    this.m_isInitialized = true;
                }
            }
        }
    }
}
