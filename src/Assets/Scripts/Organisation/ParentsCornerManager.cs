/*
 * Drives a parents' screen. Start wires each button's click handler to open external pages, show
 * feedback clouds, register an email for a newsletter, or leave for another panel. _update polls
 * each frame for the escape key, for a finished newsletter reply, and for whether the shared web
 * view still has to be fetched, hooked and shown. The web view is hidden when buttons are
 * disabled, a pop-up opens or the screen pauses, and shown again when those clear. Newsletter
 * registration posts on a worker thread, which hands its reply back through two volatile fields
 * that _update reads on the main thread.
 */
using Selbenix.Framework.Interface.Button;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;
using Selbenix.Framework.Audio;
using Selbenix.Framework.Localisation;
using Selbenix.Framework.Interface.Text;

namespace Selbenix.Framework
{
	/// <summary>
	/// Overrides the _update, Pause and ReturnFromPause hooks of DisplayedScreen.
	/// </summary>
	public class ParentsCornerManager : DisplayedScreen
	{
		private const string FACEBOOK_LINK = "https://www.facebook.com/examplestudio";
		private const string TWITTER_LINK = "https://twitter.com/examplestudio";
		public string NEWSLETTER_URL = "http://newsletter.example/subscribe/post";
		private const string NEWSLETTER_U_POST_DATA = "YOUR_NEWSLETTER_USER_ID";
		private const string NEWSLETTER_ID_POST_DATA = "YOUR_NEWSLETTER_LIST_ID";
		private const string NEWSLETTER_SUBMIT_POST_DATA = "Subscribe+to+list";
		private const string VALIDATION_TEXT_ID = "ThanksEmailOK";
		/// <summary>
		/// Only tested with Contains in TreatNewsletterResponse; any reply lacking this substring,
		/// including an error string, is treated as a failure and resets the input.
		/// </summary>
		private const string NEWSLETTER_AWAITED_RESPONSE = "Almost finished...";
		private const string PLAY_STORE_LINK_FULL = "PlayStoreFullLink";
		private const string APP_STORE_LINK_FULL = "AppStoreFullLink";
		private const string PLAY_STORE_LINK_LITE = "PlayStoreLiteLink";
		private const string APP_STORE_LINK_LITE = "AppStoreLiteLink";
		private const string MAIL_LIST_TEXT_INPUT_DEFAULT_TEXT = "email...";
		private const string BAD_EMAIL_TEXT_ID = "BadEmailMessage";
		private const string CONTACT_MAIL = "contact@studio.example";
		/// <summary>
		/// Static, so one lookup is kept across instances; Start and the idea button each fill it
		/// when it is still null.
		/// </summary>
		private static LocalizedAssetsManager m_assetsManager;
		public SimpleButton m_homeButton;
		public SimpleButton m_buyFullButton;
		public SimpleButton m_fbButton;
		public SimpleButton m_twittButton;
		public SimpleButton m_happyButton;
		public SimpleButton m_neutralButton;
		public SimpleButton m_sadButton;
		public SimpleButton m_mailButton;
		public UIInput m_mailInput;
		public SimpleButton m_ideaButton;
		public List<SimpleButton> m_exitCloudButtons;
		public UIPanel m_positivCloud;
		public SimpleButton m_noteButton;
		public UIPanel m_problemCloud;
		public SimpleButton m_contactUsButton;
		/// <summary>
		/// Static and shared; _update fetches it from WebViewAccessor, and OnDestroy unhooks, hides
		/// and clears it.
		/// </summary>
		public static UniWebView m_webView;
		public UIPanel m_fullPresPanel;
		/// <summary>
		/// Volatile because the worker thread writes it and _update reads it on the main thread.
		/// </summary>
		private volatile bool m_requestInProgress = false;
		/// <summary>
		/// Empty means no reply is waiting to be handled.
		/// </summary>
		private volatile String m_newsletterResponse = string.Empty;
		private string m_popUpMessage = string.Empty;
		private float widthRatio;
		private float heightRatio;

		private void Start()
		{
			Analytics.changeScreen("coinparents");
			if(m_assetsManager == null)
			{
				m_assetsManager = FindObjectOfType<LocalizedAssetsManager>();
			}
			m_homeButton.onClicked = delegate 
			{ 
				ClosePanel();
			};
			m_buyFullButton.onClicked = delegate 
			{ 
				Analytics.sendEvent("interaction", "click", "application_presfull_acces");
				PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "ParentsCorner");
				PanelManager manager = FindObjectOfType<PanelManager>();
				// Cleared so that when this screen is shown again, _update fetches the web view
				// and hooks it again.
				m_webViewIsDisplayed = false;
				// Unhooks the handlers and hides and clears the web view before the panel changes.
				OnDestroy();
				if(m_webView != null)
				{
					m_webView.Hide();
				}
				if(manager != null)
				{
					manager.ChangePanel("FullVersionPresentation");
				}
			};
			m_ideaButton.onClicked = delegate 
			{
				if(m_assetsManager == null)
				{
					m_assetsManager = FindObjectOfType<LocalizedAssetsManager>();
				}
				// Looks up the localized catalog address under LOCALIZED_KEY_URL and opens it.
				string resourceName = m_assetsManager.GetResource(LOCALIZED_KEY_URL).resourceName;
				Application.OpenURL(resourceName);
			};
			m_fbButton.onClicked = delegate 
			{
				Application.OpenURL(FACEBOOK_LINK);
			};
			m_twittButton.onClicked = delegate 
			{
				Application.OpenURL(TWITTER_LINK);
			};
			m_happyButton.onClicked = delegate 
			{
				// DisactivateButtons also calls Pause, which hides the web view so the cloud is
				// not covered.
				DisactivateButtons();
				m_positivCloud.gameObject.SetActive(true);
			};
			m_neutralButton.onClicked = delegate 
			{
				DisactivateButtons();
				// Neutral and sad both open the problem cloud; only happy opens the positive one.
				m_problemCloud.gameObject.SetActive(true);
			};
			m_sadButton.onClicked = delegate 
			{
				DisactivateButtons();
				m_problemCloud.gameObject.SetActive(true);
			};
			// Every exit button closes both clouds, whichever one is open, then re-enables the
			// buttons, which shows the web view again.
			foreach(SimpleButton button in m_exitCloudButtons)
			{
				button.onClicked = delegate 
				{ 
					m_positivCloud.gameObject.SetActive(false);
					m_problemCloud.gameObject.SetActive(false);
					ActivateButtons();
				};
			}
			m_mailButton.onClicked = NewsletterRegister;
			m_contactUsButton.onClicked = delegate 
			{
				Application.OpenURL("mailto:contact@studio.example");
			};
			m_noteButton.onClicked = delegate 
			{
				// The store key depends on the platform and on the full or lite state; other
				// platforms open nothing, and a missing resource is skipped.
				VersionManager manager = FindObjectOfType<VersionManager>();
				if(Application.platform == RuntimePlatform.Android)
				{
					if(manager.IsFull() == true)
					{
						LocalizedAssetsManager.Resource resource = m_assetsManager.GetResource(PLAY_STORE_LINK_FULL);
						if(resource != null)
						{
							Application.OpenURL(resource.resourceName);
						}
					}
					else
					{
						LocalizedAssetsManager.Resource resource = m_assetsManager.GetResource(PLAY_STORE_LINK_LITE);
						if(resource != null)
						{
							Application.OpenURL(resource.resourceName);
						}
					}
				}
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					if(manager.IsFull() == true)
					{
						LocalizedAssetsManager.Resource resource = m_assetsManager.GetResource(APP_STORE_LINK_FULL);
						if(resource != null)
						{
							Application.OpenURL(resource.resourceName);
						}
					}
					else
					{
						LocalizedAssetsManager.Resource resource = m_assetsManager.GetResource(APP_STORE_LINK_LITE);
						if(resource != null)
						{
							Application.OpenURL(resource.resourceName);
						}
					}
				}
			};
		}

		private static string LOCALIZED_KEY_URL = "urlCatalog";

		protected override void _update()
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				ClosePanel();
			}
			// The reply is handled only after the worker clears its flag; emptying the string
			// afterwards stops it from being handled twice.
			if(m_newsletterResponse.Equals(string.Empty) == false && m_requestInProgress == false)
			{
				TreatNewsletterResponse();
				m_newsletterResponse = string.Empty;
			}
			// Retried each frame until a web view is found, so the handlers are attached once per
			// display; ClosePanel and the buy-full button reset the flag.
			if(m_webViewIsDisplayed == false && gameObject.activeSelf)
			{
				m_webView = FindObjectOfType<WebViewAccessor>().GetParentsCornerWebView();
				if(m_webView != null)
				{
					m_webView.OnReceivedMessage += _onReceivedMessage;
					m_webView.OnReceivedKeyCode += _onReceivedKeyCode;
					m_webView.Show();
					m_webViewIsDisplayed = true;
				}
			}
		}

		private GUISkin m_skin;
		private bool m_webViewIsDisplayed;
		private bool m_displayPopUp;

		private void OnGUI()
		{
			// The skin is loaded once, on first use.
			if(m_skin == null)
			{
				m_skin = (GUISkin)Resources.Load("GUISkin");
			}
			GUI.skin = m_skin;
			if(m_displayPopUp == true)
			{
				// PopUpGUI.CreatePopUp supplies the rectangle, and DoMyWindow draws the content
				// inside window 3.
				Rect positionPopUp = PopUpGUI.CreatePopUp();
				positionPopUp = GUI.Window(3, positionPopUp, DoMyWindow, string.Empty);
			}
		}

		void DoMyWindow(int windowId)
		{
			// HidePopUp is passed as the callback, so closing the pop-up re-enables the buttons
			// and shows the web view again.
			PopUpGUI.ActionPopUp(m_popUpMessage, HidePopUp);
		}

		private void HidePopUp()
		{
			m_displayPopUp = false;
			ActivateButtons();
			if(m_webView != null)
			{
				m_webView.Show();
			}
		}

		/// <summary>
		/// Stores the message for DoMyWindow, then disables the buttons and hides the web view so
		/// the OnGUI window can be seen.
		/// </summary>
		private void DisplayPopUp(string message)
		{
			m_popUpMessage = message;
			m_displayPopUp = true;
			DisactivateButtons();
			if(m_webView != null)
			{
				m_webView.Hide();
			}
		}

		/// <summary>
		/// Disables the colliders of nine buttons so clicks no longer reach them; the contact, note
		/// and exit buttons keep theirs.
		/// </summary>
		private void DisactivateButtons()
		{
			m_buyFullButton.GetComponent<BoxCollider>().enabled = false;
			m_happyButton.GetComponent<BoxCollider>().enabled = false;
			m_neutralButton.GetComponent<BoxCollider>().enabled = false;
			m_sadButton.GetComponent<BoxCollider>().enabled = false;
			m_twittButton.GetComponent<BoxCollider>().enabled = false;
			m_fbButton.GetComponent<BoxCollider>().enabled = false;
			m_mailButton.GetComponent<BoxCollider>().enabled = false;
			m_ideaButton.GetComponent<BoxCollider>().enabled = false;
			m_homeButton.GetComponent<BoxCollider>().enabled = false;
			Pause();
		}

		/// <summary>
		/// Re-enables the same nine colliders that DisactivateButtons turns off.
		/// </summary>
		private void ActivateButtons()
		{
			m_buyFullButton.GetComponent<BoxCollider>().enabled = true;
			m_happyButton.GetComponent<BoxCollider>().enabled = true;
			m_neutralButton.GetComponent<BoxCollider>().enabled = true;
			m_sadButton.GetComponent<BoxCollider>().enabled = true;
			m_twittButton.GetComponent<BoxCollider>().enabled = true;
			m_fbButton.GetComponent<BoxCollider>().enabled = true;
			m_mailButton.GetComponent<BoxCollider>().enabled = true;
			m_ideaButton.GetComponent<BoxCollider>().enabled = true;
			m_homeButton.GetComponent<BoxCollider>().enabled = true;
			if(m_webView != null)
			{
				m_webView.Show();
			}
		}

		/// <summary>
		/// Goes to PreMenu when VersionManager reports the game as not unlocked, and to Menu
		/// otherwise; nothing happens if no PanelManager exists.
		/// </summary>
		private void ClosePanel()
		{
			m_webViewIsDisplayed = false;
			OnDestroy();
			PanelManager manager = PanelManager.FindObjectOfType<PanelManager>();
			if(manager != null)
			{
				VersionManager version = FindObjectOfType<VersionManager>();
				if(version.IsUnlocked() == false)
				{
					manager.ChangePanel("PreMenu");
				}
				else
				{
					manager.ChangePanel("Menu");
				}
			}
		}

		private void OnDestroy()
		{
			// Unsubscribing with -= matters because _update adds the handlers again the next time
			// the screen is shown.
			if(m_webView != null)
			{
				m_webView.OnReceivedMessage -= _onReceivedMessage;
				m_webView.OnReceivedKeyCode -= _onReceivedKeyCode;
				m_webView.Hide();
				m_webView.CleanCache();
			}
		}

		private static void _onReceivedMessage(UniWebView webView, UniWebViewMessage message)
		{
			if (message.path.Equals("link"))
			{
				string url = message.args["url"];
				Application.OpenURL("http://"+url);
				if(message.args.ContainsKey("analytics") == true)
				{
					Analytics.sendEvent("interaction", "click", message.args["analytics"]);
				}
			}
		}

		private void _onReceivedKeyCode(UniWebView webView, int keyCode)
		{
			if (keyCode == 4) // ANDROID BACK
			{
				ClosePanel();
			}
		}

		protected override void Pause()
		{
			if(m_webView != null)
			{
				m_webView.Hide();
			}
		}

		protected override void ReturnFromPause()
		{
			// The web view comes back only when no cloud or pop-up covers the screen; the music is
			// paused on every return.
			if(m_webView != null && m_positivCloud.gameObject.activeSelf == false && m_problemCloud.gameObject.activeSelf == false 
			   && m_displayPopUp == false)
			{
				m_webView.Show();
			}
			SoundPlayer.PauseMusic();
		}

		private void NewsletterRegister(SimpleButton mailButton)
		{
			string mail = m_mailInput.text;
			Match match = Regex.Match(mail, @"^\S+@\S+\.\S+$", RegexOptions.IgnoreCase);
			if(match.Success == true && m_requestInProgress == false)
			{
				m_requestInProgress = true;
				// The address reaches the thread through this static field because the thread is
				// started without an argument.
				s_threadMail = mail;
				Thread t = new Thread (SendNewsletterRequest);
				t.Start();
				// The thank-you text is shown right away, before the server has replied.
				m_mailInput.GetComponentInChildren<LocalizedText>().SetResourceName(VALIDATION_TEXT_ID);
			}
			else
			{
				// The bad-email text is set just long enough to read it for the pop-up, then
				// cleared, and the input is reset to its placeholder.
				m_mailInput.GetComponentInChildren<LocalizedText>().SetResourceName(BAD_EMAIL_TEXT_ID);
				DisplayPopUp(m_mailInput.GetComponentInChildren<LocalizedText>().GetText());
				m_mailInput.GetComponentInChildren<LocalizedText>().SetResourceName(string.Empty);
				m_mailInput.text = MAIL_LIST_TEXT_INPUT_DEFAULT_TEXT;
			}
		}

		private static string s_threadMail; // Usefull to send the newletter post
		
		/// <summary>
		/// Runs on the worker thread. It posts the form fields to NEWSLETTER_URL and decodes the
		/// reply as UTF-8. Both paths set the reply before clearing the in-progress flag, so
		/// _update sees a non-empty reply once the flag drops. Failures are reported as text
		/// starting with "Error: ".
		/// </summary>
		private void SendNewsletterRequest ()
		{
			try
			{
				using(WebClient client = new WebClient())
				{
					NameValueCollection parameters = new NameValueCollection();
					parameters["u"] = NEWSLETTER_U_POST_DATA;
					parameters["id"] = NEWSLETTER_ID_POST_DATA;
					parameters["MERGE0"] = s_threadMail;
					parameters["submit"] = NEWSLETTER_SUBMIT_POST_DATA;
					byte[] response = client.UploadValues(NEWSLETTER_URL, "POST", parameters);
					string result = System.Text.Encoding.UTF8.GetString(response);
					Debug.Log("response: " + result); 
					m_newsletterResponse = result;
					m_requestInProgress = false;
				}
			}
			catch(Exception e)
			{
				Debug.Log("Error: " + e.Message);
				m_newsletterResponse = "Error: " + e.Message;
				m_requestInProgress = false;
			}
		}
		
		/// <summary>
		/// A matching reply sends an analytics event; any other reply clears the thank-you text and
		/// puts the placeholder back in the input.
		/// </summary>
		private void TreatNewsletterResponse ()
		{
			if(m_newsletterResponse.Contains(NEWSLETTER_AWAITED_RESPONSE) == true)
			{
				Analytics.sendEvent("interaction", "click", "coinparents_newsletter_clic");
			}
			else
			{
				m_mailInput.GetComponentInChildren<LocalizedText>().SetResourceName(string.Empty);
				m_mailInput.text = MAIL_LIST_TEXT_INPUT_DEFAULT_TEXT;
			}
		}
	}

}
