/*
 * Runs the main menu screen: Start wires the language overlay, the sound toggle, the parents'
 * corner lock, the locked-activity and settings buttons, and starts localized background music.
 * The "PlayerPrefsSoundOn" preference, read with a default of 1, is the shared state that Start,
 * Update, OnEnable, ReturnFromPause and ReturnFromLock consult to decide between RelaunchMusic and
 * PauseMusic. Overlays call DisactivateButtons first and must later call ActivateButtons to
 * restore input. Before every panel switch, "PlayerPrefsPreviousScreen" is set to "Menu".
 */
using System;
using Selbenix.Framework.Audio;
using Selbenix.Framework.Interface.Button;
using UnityEngine;

namespace Selbenix.Framework
{
	[RequireComponent(typeof(OrientationChecker))]
	public class MenuManager : DisplayedScreen
	{
		/// <summary>
		/// State names shared by AddState and SetState below, so both calls must use the same
		/// constants.
		/// </summary>
		private const string SOUND_OFF = "soundOff";
		private const string SOUND_ON = "soundOn";
	
		public StateButton m_soundButton;
		public String m_soundOnImage;
		public String m_soundOffImage;
		public SimpleButton m_languageButton;
		public SimpleButton m_settingButton;
		public SimpleButton m_parentsCornerButton;
		public SimpleButton[] m_languageMenuExitButtons;
		public AbstractButton[] m_buttonsToDisable;
		public UIPanel m_languageScreen;
		public UIPanel m_preMenuPanel;
		public LockPanelManager m_lockManager;
		public ParentsCornerManager m_parentsCorner;
		public SimpleButton[] m_lockedActivitiesButton;
		public UIPanel m_fullVersionPresentationPanel;
		public String m_backgroundMusic;
		private LocalizedAudioResource m_backgroundMusicLocalizer;
		/// <summary>
		/// Stays false until a localized clip has been handed to SoundPlayer, which is what makes
		/// Update keep retrying.
		/// </summary>
		private bool m_musicLaunched = false;
		private static bool s_isInitialized = false;

		private void Start()
		{
			StoreManager.GetInAppPrice();
			Analytics.changeScreen("accueil");
			SceneUtils.DisplayPanel(gameObject.GetComponent<UIPanel>());
			m_languageScreen.gameObject.SetActive(false);
			m_languageButton.onClicked += delegate 
			{ 
				ActivateLanguageScreen();
			};
			foreach (SimpleButton button in m_languageMenuExitButtons) 
			{
				button.onClicked += delegate 
				{ 
					DisactivateLanguageScreen();
				};
			}
			// Each state's callback stores the flag as 1 or 0 and resumes or pauses music to
			// match.
			m_soundButton.AddState(SOUND_ON, m_soundOnImage, string.Empty, string.Empty, delegate (StateButton button) 
			{ 
				PlayerPrefs.SetInt("PlayerPrefsSoundOn", 1);
				SoundPlayer.RelaunchMusic();
			});
			m_soundButton.AddState(SOUND_OFF, m_soundOffImage, string.Empty, string.Empty, delegate (StateButton button) 
			{ 
				PlayerPrefs.SetInt("PlayerPrefsSoundOn", 0);
				SoundPlayer.PauseMusic();
			});
			// A missing key reads as 1, so only an explicit 0 moves the button to the off state.
			if(PlayerPrefs.GetInt("PlayerPrefsSoundOn",1) == 0)
			{
				m_soundButton.SetState(SOUND_OFF);
			}
			m_parentsCornerButton.onClicked += delegate
			{
				DisactivateButtons();
				// Colliders are disabled before the lock is shown; both the success callback and
				// the return callback re-enable them through ActivateButtons.
				m_lockManager.PutLock(DisplayParentCorner, ReturnFromLock);
			};
			foreach (SimpleButton button in m_lockedActivitiesButton) 
			{
				// Plain assignment replaces any handler already on these buttons instead of adding
				// to it.
				button.onClicked = delegate 
				{
					PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "Menu");
					PanelManager manager = FindObjectOfType<PanelManager>();
					Analytics.sendEvent("interaction", "click", "application_presfull_acces");
					if(manager != null)
					{
						manager.ChangePanel("FullVersionPresentation");
					}
				};
			}
			// Set background music
			if(m_backgroundMusic.Equals(string.Empty) == false)
			{
				// An empty name skips this block and leaves the localizer null, so Update then
				// does nothing.
				m_backgroundMusicLocalizer = gameObject.AddComponent<LocalizedAudioResource>();
				m_backgroundMusicLocalizer.SetResourceName(m_backgroundMusic);
				// If the clip is not available yet, m_musicLaunched stays false and Update retries
				// every frame.
				if(m_backgroundMusicLocalizer.GetClip() != null)
				{
					AudioClip currentBackgroundClip = SoundPlayer.GetCurrentBackgroundClip();
					if(PlayerPrefs.GetInt("PlayerPrefsSoundOn", 1) == 1)
					{
						// A clip equal to the current background clip is resumed with
						// RelaunchMusic rather than being passed to PlayBackgroundClip again.
						if(m_backgroundMusicLocalizer.GetClip().Equals(currentBackgroundClip) == true)
						{
							SoundPlayer.RelaunchMusic();
						}
						else
						{
							SoundPlayer.PlayBackgroundClip(m_backgroundMusicLocalizer.GetClip(), true);
						}
						m_musicLaunched = true;
					}
					else
					{
						if(m_backgroundMusicLocalizer.GetClip().Equals(currentBackgroundClip) == true)
						{
							SoundPlayer.RelaunchMusic();
						}
						else
						{
							SoundPlayer.PlayBackgroundClip(m_backgroundMusicLocalizer.GetClip(), true);
						}
						// With sound off, the clip is still set as the background clip and then
						// paused at once, so it becomes current even while muted.
						SoundPlayer.PauseMusic();
						m_musicLaunched = true;
					}
				}
			}
			// The press pauses music, plays the button animation and switches panel one second
			// later; Invoke finds GoToSettings by its string name, so renaming that method breaks
			// this call.
			m_settingButton.onPressed = delegate
			{
				SoundPlayer.PauseMusic();
				m_settingButton.GetComponent<Animation>().Play();
				Invoke("GoToSettings", 1f);
			};
			// Assigning an empty delegate clears any click handler, so only onPressed acts on this
			// button.
			m_settingButton.onClicked = delegate {};
		}
		
		private void GoToSettings()
		{
			PanelManager manager = FindObjectOfType<PanelManager>();
			if (manager != null)
			{
				PlayerPrefs.SetString ("PlayerPrefsPreviousScreen", "Menu");
				manager.ChangePanel("Settings");
			}
		}

		/// <summary>
		/// Runs when the lock is left without passing it: music resumes only if the stored flag is
		/// 1, and the buttons are restored.
		/// </summary>
		private void ReturnFromLock ()
		{
			if(PlayerPrefs.GetInt("PlayerPrefsSoundOn",1) == 1)
				SoundPlayer.RelaunchMusic();
			DisactivateLockScreen();
		}
		
		void OnEnable()
		{
			if(PlayerPrefs.GetInt("PlayerPrefsSoundOn",1) == 1)
				SoundPlayer.RelaunchMusic();
		}
		
		/// <summary>
		/// Reapplies the stored preference in both directions, so music is paused again if sound
		/// was off.
		/// </summary>
		protected override void ReturnFromPause()
		{
			if(PlayerPrefs.GetInt("PlayerPrefsSoundOn",1) == 1)
				SoundPlayer.RelaunchMusic();
			else
				SoundPlayer.PauseMusic();
		}
		
		private void Update()
		{
			if(m_musicLaunched == false && m_backgroundMusicLocalizer != null)
			{
				// Refreshes the localizer before asking again for its clip, which may still be
				// null on this frame.
				m_backgroundMusicLocalizer.RefreshElement();
				if(m_backgroundMusicLocalizer.GetClip() != null)
				{
					if(PlayerPrefs.GetInt("PlayerPrefsSoundOn", 1) == 1)
					{
						AudioClip currentBackgroundClip = SoundPlayer.GetCurrentBackgroundClip();
						if(m_backgroundMusicLocalizer.GetClip().Equals(currentBackgroundClip) == true)
						{
							SoundPlayer.RelaunchMusic();
						}
						else
						{
							SoundPlayer.PlayBackgroundClip(m_backgroundMusicLocalizer.GetClip(), true);
						}
						m_musicLaunched = true;
					}
					else
					{
						AudioClip currentBackgroundClip = SoundPlayer.GetCurrentBackgroundClip();
						if(m_backgroundMusicLocalizer.GetClip().Equals(currentBackgroundClip) == true)
						{
							SoundPlayer.RelaunchMusic();
						}
						else
						{
							SoundPlayer.PlayBackgroundClip(m_backgroundMusicLocalizer.GetClip(), true);
						}
						SoundPlayer.PauseMusic();
						m_musicLaunched = true;
					}
				}
			}
		}
		
		private void ActivateLanguageScreen()
		{
			DisactivateButtons();
			m_languageScreen.gameObject.SetActive(true);
		}
		
		private void DisactivateLanguageScreen()
		{
			ActivateButtons();
			m_languageScreen.gameObject.SetActive(false);
		}

		/// <summary>
		/// Every button here must carry a BoxCollider; otherwise GetComponent returns null and
		/// setting enabled throws.
		/// </summary>
		private void ActivateButtons()
		{
			m_soundButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			m_languageButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			m_parentsCornerButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			foreach(AbstractButton button in m_buttonsToDisable)
			{
				button.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
		
		private void DisactivateButtons()
		{
			m_soundButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			m_languageButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			m_parentsCornerButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			foreach(AbstractButton button in m_buttonsToDisable)
			{
				button.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}

		private void DisactivateLockScreen()
		{
			ActivateButtons ();
		}

		/// <summary>
		/// Runs after the lock is passed: it restores the buttons before leaving the menu. Music is
		/// paused even when no PanelManager is found and the panel does not change.
		/// </summary>
		private void DisplayParentCorner ()
		{
			ActivateButtons ();
			PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "Menu");
			PanelManager manager = FindObjectOfType<PanelManager>();
			if(manager != null)
			{
				manager.ChangePanel("ParentsCorner");
				Analytics.sendEvent("interaction", "click", "accueil_coinparents_acces");
			}
			SoundPlayer.PauseMusic();
		}
	}
}
