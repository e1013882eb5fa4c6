/*
 * Shows a full-version offer page in a shared web view and turns messages from that page into
 * purchase, restore or back actions. It also raises a modal popup drawn with Unity's
 * immediate-mode GUI. OnEnable fetches the web view through InitFullVersionPresentation and keeps
 * it in a static field. On the first frame the view exists, Update attaches the message and key
 * handlers and shows it; ClosePanel and OnDestroy detach them. Store events are subscribed when a
 * purchase or restore starts and unsubscribed in their handlers. While the popup is up, the page
 * ignores input, and the popup's OK action decides whether to return to the page or go to the
 * menu.
 */
using Selbenix.Framework.Audio;
using Selbenix.Framework.Interface.Button;
using Selbenix.Framework.Localisation;
using UnityEngine;
using System;
using OnePF;

namespace Selbenix.Framework
{
	public class FullVersionPresentationManager : DisplayedScreen
	{
		private LocalizedAssetsManager m_assetsManager;
		public StoreManager m_storeManager;
		public string m_textPurchaseImpossible = "TextPurchaseImpossible";
		public string m_textRestoreImpossibleNotBuy = "TextRestoreImpossibleArticleNotBuy";
		public string m_textRestoreImpossibleStandard = "TextRestoreImpossibleTryAgain";
		public string m_textRestoreDone = "TextFreeRestore";

		//activity corner for tests
		public string m_testActivityLevel;
		
		public SimpleButton m_homeButton;
		public SimpleButton m_buyFullButton;
		/// <summary>
		/// Static, so the looked-up web view is shared by every instance;
		/// InitFullVersionPresentation only searches for it while this is null.
		/// </summary>
		private static UniWebView m_webView;

		public LockPanelManager m_lockPanel;

		public string m_soundBack;
		private LocalizedAudioResource m_soundBackResource;

		//error popup
		private bool m_displayPopUp;
		private string m_errorText;
		private Action m_popUpOkButtonAction;

		//prevent user to interact with the webView during a 
		private bool m_buttonIsActive = true;

		private string m_html_page_full_version_presentation;
		private bool m_inAppPricePut;
		private static string s_inAppPrice = string.Empty;
		private GUISkin m_skin;

		//to prevent home button color change on click
		public GameObject m_blackFilterPanel;
		/// <summary>
		/// Stops Update from subscribing the handlers again each frame; ClosePanel clears it so a
		/// reopened panel attaches them once more.
		/// </summary>
		private bool m_webViewIsDisplayed;

		private void Start ()
		{
			SceneUtils.DisplayPanel(gameObject.GetComponent<UIPanel>());

			//music
			m_soundBackResource = this.gameObject.AddComponent<Selbenix.Framework.Audio.LocalizedAudioResource>();
			m_soundBackResource.SetResourceName(m_soundBack);

			//ButtonToBack
			m_homeButton.onClicked = (_) => {
				ClosePanel();
			};
			
			s_inAppPrice = string.Empty;
			SoundPlayer.PauseMusic();

			//in case of restore
			StoreManager.actionOnUnlock = () =>{GetDisplayPopUpForError(string.Empty);};
		}


		void Update()
		{
			if(!m_webViewIsDisplayed && m_webView != null)
			{
				m_webView.OnReceivedMessage += _onReceivedMessage;
				m_webView.OnReceivedKeyCode += _onReceivedKeyCode;
				m_webView.Show();
				m_homeButton.gameObject.SetActive(false);
				m_webViewIsDisplayed = true;
			}
		}
		
		void OnGUI()
		{
			if (m_skin == null)
			{
				m_skin = (GUISkin) Resources.Load("GUISkin");
			}
			GUI.skin = m_skin;
			
			// The web view is hidden on every frame the popup is up; HidePopUp or a return path
			// shows it again.
			if(m_displayPopUp)
			{
				//webview hide
				if (m_webView != null) {
					m_webView.Hide();
				}

  				Rect windowRect = PopUpGUI.CreatePopUp();			
				windowRect = GUI.Window(1, windowRect, DoMyWindow, string.Empty);
			}
		}
		
		void DoMyWindow(int windowId)
		{
			PopUpGUI.ActionPopUp(m_errorText, m_popUpOkButtonAction);
		}

		/// <summary>
		/// OK action for error popups: it brings the page back and lets it receive messages again.
		/// </summary>
		private void HidePopUp()
		{
			m_displayPopUp = false;
			m_homeButton.gameObject.SetActive(false);
			m_webView.Show ();
			ActiveButtons();
		}

		/// <summary>
		/// Escape closes the panel. Once VersionManager reports unlocked, the popup is raised with
		/// the current text and action, and this repeats on each call while unlocked.
		/// </summary>
		protected override void _update ()
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				ClosePanel();
			}
			
			VersionManager vm = GameObject.FindObjectOfType<VersionManager>();
			if(vm.IsUnlocked())
			{
				GetDisplayPopUpForError(string.Empty);
			}
		}
		
		public void InitFullVersionPresentation()
		{
			if(m_assetsManager == null)
			{
				m_assetsManager = GameObject.FindObjectOfType<LocalizedAssetsManager>();
			}

			if(m_webView == null)
			{
				m_webView = GameObject.FindObjectOfType<WebViewAccessor>().GetFullVersionPresentationWebView();
			}
		}

		/// <summary>
		/// Also blocks page messages through m_buttonIsActive; ActiveButtons reverses both.
		/// </summary>
		private void DesactiveButtons()
		{
			if(m_homeButton != null && m_homeButton.GetComponent<BoxCollider>())
			{
				m_homeButton.GetComponent<BoxCollider>().enabled = false;
			}
			
			m_buttonIsActive = false;
		}
		
		private void ActiveButtons()
		{
			m_homeButton.GetComponent<BoxCollider>().enabled = true;
			m_buttonIsActive = true;
		}

		/// <summary>
		/// Cancel callback handed to the lock panel; it re-enables input and shows the page again.
		/// </summary>
		private void ReturnFromLock()
		{
			ActiveButtons();
			if(m_webView != null)
			{
				m_webView.Show();
				m_homeButton.gameObject.SetActive(false);
			}
		}

		protected override void Pause()
		{
			if(m_webView != null)
			{
				m_webView.Hide();
			}
			m_homeButton.gameObject.SetActive(true);
		}

		protected override void ReturnFromPause()
		{
			// The page stays hidden if a popup is still waiting for its OK press.
			if(m_webView != null && !m_displayPopUp)
			{
				m_webView.Show();
				m_homeButton.gameObject.SetActive(false);
			}

			SoundPlayer.PauseMusic();
		}



		/// <summary>
		/// Success callback of the lock panel. The outcome arrives later through the OpenIAB events
		/// subscribed in _onReceivedMessage.
		/// </summary>
		private void LaunchBuy()
		{
			StoreManager.BuyFullVersion();
			m_webView.Show ();
			m_homeButton.gameObject.SetActive(false);
		}

		private void OnEnable()
		{
			Analytics.changeScreen("presfull");
			InitFullVersionPresentation();
		}

		private void ClosePanel()
		{
			if(m_webView != null)
			{
				m_homeButton.gameObject.SetActive(true);
				m_webView.Hide();
				m_webView.OnReceivedMessage -= _onReceivedMessage;
				m_webView.OnReceivedKeyCode -= _onReceivedKeyCode;
				m_webViewIsDisplayed = false;
			}
			
			PanelManager pManager = GameObject.FindObjectOfType<PanelManager>();
			
			if(pManager != null)
			{
				// Chooses the panel from the stored previous screen. "ActivityAddition" goes to
				// the panel named by m_testActivityLevel; a missing or unknown value goes to
				// "Menu".
				switch(PlayerPrefs.GetString("PlayerPrefsPreviousScreen", string.Empty))
				{
				case "ParentsCorner":
					pManager.ChangePanel("ParentsCorner");
					break;
				
				case "ActivityAddition":
					pManager.ChangePanel(m_testActivityLevel);
					break;
				case "Menu":
					pManager.ChangePanel("Menu");
					break;
				case "PreMenu":
					pManager.ChangePanel("PreMenu");
					break;
				default:
					pManager.ChangePanel("Menu");
					break;
				}
				// Written only when a PanelManager was found, so the next screen sees this one as
				// its predecessor.
				PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "FullVersionPresentation");
			}
		}

		void OnDestroy()
		{
			if(m_webView != null)
			{
				m_webView.Hide ();
                m_webView.OnReceivedMessage -= _onReceivedMessage;
				m_webView.OnReceivedKeyCode -= _onReceivedKeyCode;
                m_webView.CleanCache();
			}
		}

		/// <summary>
		/// Shows the page only for a successful load of this panel's web view, then asks the store
		/// for the in-app price.
		/// </summary>
		private void _onLoadComplete(UniWebView webView, bool success, string errorMessage)
		{
            if(webView == m_webView && success)
			{
				m_webView.Show();
				m_homeButton.gameObject.SetActive(false);
				StoreManager.GetInAppPrice();
			}
		}

		/// <summary>
		/// Purchase-success handler that is also reached from the restore popup's OK action;
		/// removing both purchase handlers makes one attempt fire them once.
		/// </summary>
		private void GoToMenu(Purchase p)
		{
			PanelManager pManager = GameObject.FindObjectOfType<PanelManager>();
			pManager.ChangePanel("Menu");
			OpenIABEventManager.purchaseSucceededEvent -= GoToMenu;
			OpenIABEventManager.purchaseFailedEvent -= ManagePurchaseError;
			
			Analytics.sendEvent("interaction", "click", "buying_success_clic", -1);
		}

		private void GoToMenuAfterRestore()
		{
			GoToMenu(null);
		}


		private void _onReceivedMessage(UniWebView webView, UniWebViewMessage message)
		{
			if(m_buttonIsActive)
			{
				// Sets the restore-done text and action as popup defaults for an unlock and
				// subscribes to the purchase events before any buy starts. From ParentsCorner the
				// buy starts at once; otherwise the lock panel runs first, with LaunchBuy on
				// success and ReturnFromLock on cancel.
				if(message.path.Contains("getFullVersion"))
				{
					LocalizedAssetsManager assetsManager = GameObject.FindObjectOfType<LocalizedAssetsManager>();
					m_errorText = assetsManager.GetResource(m_textRestoreDone).resourceName;
					m_popUpOkButtonAction = GoToMenuAfterRestore;

					string prevScreen = PlayerPrefs.GetString("PlayerPrefsPreviousScreen", string.Empty);

					OpenIABEventManager.purchaseSucceededEvent += GoToMenu;
					OpenIABEventManager.purchaseFailedEvent += ManagePurchaseError;

					if(prevScreen.Equals("ParentsCorner"))
					{
						LaunchBuy();
					}
					else
					{
						m_webView.Hide();
						m_homeButton.gameObject.SetActive(true);

						m_lockPanel.PutLock(LaunchBuy, ReturnFromLock);
					}

					if(message.args.ContainsKey("analytics"))
					{
						Analytics.sendEvent("interaction", "click", message.args["analytics"], -1);
					}
				}
				else if(message.path.Contains("back"))
				{
					if (m_soundBackResource.GetClip() != null)
					{
						SoundPlayer.PlaySound(m_soundBackResource.GetClip());
					}
					
					ClosePanel();
				}
				else if(message.path.Contains("restore"))
				{
					// Failures go to ManageRestoreError. A successful restore shows the text set
					// here, through StoreManager.actionOnUnlock or the unlock check in _update.
					Debug.Log("Button restore clicked");
					LocalizedAssetsManager assetsManager = GameObject.FindObjectOfType<LocalizedAssetsManager>();
					Debug.Log("retrieve resource for restoreText: " + m_textRestoreDone);
					m_errorText = assetsManager.GetResource(m_textRestoreDone).resourceName;
					m_popUpOkButtonAction = GoToMenuAfterRestore;

					OpenIABEventManager.restoreFailedEvent += ManageRestoreError;
					StoreManager.RestorePurchase();
				}
			}
		}

		/// <summary>
		/// The "code: 42" substring is tested first and gets the not-bought text. Every other
		/// error, including one containing "code: 1", gets the standard retry text. The handler
		/// then removes itself.
		/// </summary>
		private void ManageRestoreError(string error)
		{
			m_popUpOkButtonAction = HidePopUp;

			if(error.Contains("code: 42"))
			{
				GetDisplayPopUpForError(m_textRestoreImpossibleNotBuy); 
			}
			else if(error.Contains("code: 1"))
			{
				GetDisplayPopUpForError(m_textRestoreImpossibleStandard); 
			}
			else
			{
				GetDisplayPopUpForError(m_textRestoreImpossibleStandard);
			}
			OpenIABEventManager.restoreFailedEvent -= ManageRestoreError;
		}

		private void ManagePurchaseError(string error)
		{
			GetDisplayPopUpForError(m_textPurchaseImpossible);
			OpenIABEventManager.purchaseSucceededEvent -= GoToMenu;
			OpenIABEventManager.purchaseFailedEvent -= ManagePurchaseError;

			// Set after GetDisplayPopUpForError, so this action replaces the one assigned there.
			m_popUpOkButtonAction = () => 
			{
				HidePopUp();
			};

		}

		/// <summary>
		/// A non-empty id loads the localized text, turns each literal backslash-n pair into a
		/// newline, and sets HidePopUp as the OK action. A null or empty id keeps the previous text
		/// and action; either way the popup shows and input is blocked.
		/// </summary>
		private void GetDisplayPopUpForError(string errorTextId)
		{
			if(m_webView != null)
			{
				m_webView.Hide ();
			}

			if(m_homeButton != null)
			{
				m_homeButton.gameObject.SetActive(true);
			}
			
			if(errorTextId != null && !errorTextId.Equals(string.Empty))
			{
				m_errorText = GameObject.FindObjectOfType<LocalizedAssetsManager>().GetResource(errorTextId).resourceName.Replace(@"\n", "\n");;
				m_popUpOkButtonAction = HidePopUp;
			}
			m_displayPopUp = true;
			DesactiveButtons();
		}

		private void _onReceivedKeyCode(UniWebView webView, int keyCode)
		{
			// Key code 4 plays the back sound and closes the panel, like the page's "back"
			// message.
			if(keyCode == 4)
			{
				if (m_soundBackResource.GetClip() != null)
				{
					SoundPlayer.PlaySound(m_soundBackResource.GetClip());
				}
				
				ClosePanel();
			}
		}
	}
}
