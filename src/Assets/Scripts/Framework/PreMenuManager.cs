/*
 * Drives the pre-menu screen: Start wires four buttons to a panel change, a store restore and a
 * lock-gated route to the parents' corner, while Update watches a PlayerPrefs "previous screen"
 * key to send the player on. The fields m_displayPopUp, m_errorText and m_popUpOkButtonAction hold
 * one pending pop-up, which OnGUI draws each frame and whose OK action runs through DoMyWindow.
 * Button colliders are switched off while a pop-up, lock or restore is in progress and back on
 * when it ends, so the other buttons can't be pressed in the meantime.
 */
namespace Selbenix.Framework
{
    using Selbenix.Framework.Audio;
    using Selbenix.Framework.Interface.Button;
    using Selbenix.Framework.Localisation;
    using System;
    using UnityEngine;

    public class PreMenuManager : DisplayedScreen
    {
        /// <summary>
        /// Localisation resource keys, looked up through LocalizedAssetsManager when a restore
        /// pop-up is shown.
        /// </summary>
        public string m_textRestoreDone = "TextFreeRestore";
        public string m_textRestoreImpossibleNotBuy = "TextRestoreImpossibleArticleNotBuy";
        public string m_textRestoreImpossibleStandard = "TextRestoreImpossibleTryAgain";
        public Texture2D textureBackground;
        public SimpleButton m_unlockButton;
        public LockPanelManager m_lockManager;
        public UIPanel m_unlockPanel;
        public SimpleButton m_testButton;
        public UIPanel m_menuPanel;
        public SimpleButton m_restoreButton;
        public SimpleButton m_parentsCornerButton;

        /// <summary>
        /// Re-enables the four buttons by switching their BoxColliders back on; it is called
        /// whenever a pop-up, lock or restore flow ends.
        /// </summary>
        private void ActivateButtons()
        {
            this.m_unlockButton.GetComponent<BoxCollider>().enabled = true;
            this.m_restoreButton.GetComponent<BoxCollider>().enabled = true;
            this.m_testButton.GetComponent<BoxCollider>().enabled = true;
            this.m_parentsCornerButton.gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// Counterpart of ActivateButtons: with their colliders off, the buttons receive no clicks
        /// while a pop-up, lock or restore is pending.
        /// </summary>
        private void DesactivateButtons()
        {
            this.m_unlockButton.GetComponent<BoxCollider>().enabled = false;
            this.m_restoreButton.GetComponent<BoxCollider>().enabled = false;
            this.m_testButton.GetComponent<BoxCollider>().enabled = false;
            this.m_parentsCornerButton.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        private void DisactivateLockScreen()
        {
            this.ActivateButtons();
        }

        /// <summary>
        /// Success callback of the lock. The buttons are restored first, "Menu" is recorded as the
        /// previous screen, and the music is paused even when no PanelManager was found.
        /// </summary>
        private void DisplayParentCorner()
        {
            this.ActivateButtons();
            PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "Menu");
            PanelManager manager = FindObjectOfType<PanelManager>();
            if (manager != null)
            {
                manager.ChangePanel("ParentsCorner");
                Analytics.sendEvent("interaction", "click", "accueil_coinparents_acces", -1);
            }
            SoundPlayer.PauseMusic();
        }

        /// <summary>
        /// Only raises the flag; OnGUI draws the pop-up on the following frames with whatever
        /// m_errorText and m_popUpOkButtonAction hold.
        /// </summary>
        private void DisplayPopUp()
        {
            this.m_displayPopUp = true;
            this.DesactivateButtons();
        }

        /// <summary>
        /// Window callback passed to GUI.Window in OnGUI; it draws the pop-up body with the current
        /// message and the action its OK button runs.
        /// </summary>
        private void DoMyWindow(int windowId)
        {
            PopUpGUI.ActionPopUp(this.m_errorText, this.m_popUpOkButtonAction);
        }

        /// <summary>
        /// An empty key skips the lookup and keeps the previous m_errorText. Literal backslash-n
        /// pairs in the localised text become real line breaks. The OK action defaults to
        /// HidePopUp, and callers may overwrite it afterwards, as the restore success path does.
        /// </summary>
        private void GetDisplayPopUpForError(string errorTextId)
        {
            this.DisplayPopUp();
            if (!errorTextId.Equals(string.Empty))
            {
                this.m_errorText = FindObjectOfType<LocalizedAssetsManager>().GetResource(errorTextId).resourceName.Replace(@"\n", "\n");
            }
            this.m_popUpOkButtonAction = new Action(this.HidePopUp);
        }

        private void HidePopUp()
        {
            this.m_displayPopUp = false;
            this.ActivateButtons();
        }

        /// <summary>
        /// Handler for a failed restore. A message containing "code: 42" gets the not-bought text,
        /// and every other message gets the standard retry text. The handler then unsubscribes
        /// itself, matching the subscription made on each restore click.
        /// </summary>
        private void ManageRestoreError(string error)
        {
            if (error.Contains("code: 42"))
            {
                this.GetDisplayPopUpForError(this.m_textRestoreImpossibleNotBuy);
            }
            else if (error.Contains("code: 1"))
            {
                this.GetDisplayPopUpForError(this.m_textRestoreImpossibleStandard);
            }
            else
            {
                this.GetDisplayPopUpForError(this.m_textRestoreImpossibleStandard);
            }
            OpenIABEventManager.restoreFailedEvent -= new Action<string>(this.ManageRestoreError);
            this.ActivateButtons();
        }

        /// <summary>
        /// The skin is loaded from Resources once and cached. The extra label, inset by 2 pixels on
        /// each side, paints the "Background" style behind the window, and id 2 identifies that
        /// window to IMGUI.
        /// </summary>
        private void OnGUI()
        {
            if (this.m_skin == null)
            {
                this.m_skin = (GUISkin) Resources.Load("GUISkin");
            }
            GUI.skin = this.m_skin;
            if (this.m_displayPopUp)
            {
                Rect screenRect = PopUpGUI.CreatePopUp();
                GUI.Label(new Rect(screenRect.x + 2f, screenRect.y + 2f, screenRect.width - 4f, screenRect.height - 4f), string.Empty, "Background");
                screenRect = GUI.Window(2, screenRect, new GUI.WindowFunction(this.DoMyWindow), string.Empty);
            }
        }

        /// <summary>
        /// Exit callback of the lock: the music restarts only when the sound preference is 1 (an
        /// unset preference counts as 1), then the buttons are re-enabled.
        /// </summary>
        private void ReturnFromLock()
        {
            if (PlayerPrefs.GetInt("PlayerPrefsSoundOn", 1) == 1)
            {
                SoundPlayer.RelaunchMusic();
            }
            this.DisactivateLockScreen();
        }

        /// <summary>
        /// Replaces the base handling so that the music stays paused on return from a pause.
        /// </summary>
        protected override void ReturnFromPause()
        {
            SoundPlayer.PauseMusic();
        }

        private void Start()
        {
            // Frees assets no longer referenced before this screen starts.
            Resources.UnloadUnusedAssets();
            Analytics.changeScreen("preaccueil");
            this.ActivateButtons();
            this.m_testButton.onClicked = delegate (SimpleButton _) {
                PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "PreMenu");
                PanelManager manager = FindObjectOfType<PanelManager>();
                Analytics.sendEvent("interaction", "click", "application_presfull_acces", -1);
                if (manager != null)
                {
                    manager.ChangePanel("FullVersionPresentation");
                }
            };
            this.m_unlockButton.onClicked = delegate (SimpleButton _) {
                PanelManager manager = FindObjectOfType<PanelManager>();
                if (manager != null)
                {
                    manager.ChangePanel("UnlockApplication");
                }
            };
            // Restore flow: the message is preset to the success text, the failure handler is
            // subscribed, and StoreManager.actionOnUnlock is replaced so that an unlock shows the
            // success pop-up, whose OK button goes to "Menu". The buttons are disabled while the
            // store works.
            this.m_restoreButton.onClicked = delegate (SimpleButton _) {
                LocalizedAssetsManager manager = FindObjectOfType<LocalizedAssetsManager>();
                this.m_errorText = manager.GetResource(this.m_textRestoreDone).resourceName;
                OpenIABEventManager.restoreFailedEvent += new Action<string>(this.ManageRestoreError);
                Debug.Log("Restore onClicked");
                StoreManager.actionOnUnlock = delegate {
                    Debug.Log("ActionUnlock");
                    this.GetDisplayPopUpForError(this.m_textRestoreDone);
                    this.m_popUpOkButtonAction = delegate {
                        PanelManager panelManager = FindObjectOfType<PanelManager>();
                        if (panelManager != null)
                        {
                            panelManager.ChangePanel("Menu");
                        }
                    };
                };
                StoreManager.RestorePurchase();
                this.DesactivateButtons();
            };
            // Appended with Delegate.Combine rather than assigned, so any handler already set on
            // this button keeps running. Because the buttons are disabled before PutLock, only the
            // lock's success callback (DisplayParentCorner) or its exit callback (ReturnFromLock)
            // turns them back on.
            this.m_parentsCornerButton.onClicked = (Action<SimpleButton>) Delegate.Combine(this.m_parentsCornerButton.onClicked, new Action<SimpleButton>(delegate (SimpleButton _) {
                this.DesactivateButtons();
                this.m_lockManager.PutLock(delegate {
                    this.DisplayParentCorner();
                }, delegate {
                    this.ReturnFromLock();
                });
            }));
        }

        /// <summary>
        /// Polled every frame. When the previous screen is "ActivityAddition", the player goes to
        /// "FullVersionPresentation" if that one-shot flag is 1 (the flag is cleared only when a
        /// PanelManager exists), and otherwise to "Menu". Rewriting the key to "Menu" makes this
        /// fire only once.
        /// </summary>
        private void Update()
        {
            string previousScreen = PlayerPrefs.GetString("PlayerPrefsPreviousScreen");
            if (previousScreen.Equals("ActivityAddition"))
            {
                PanelManager manager = FindObjectOfType<PanelManager>();
                if (PlayerPrefs.GetInt("FullVersionPresentationDisplay", 0) == 1)
                {
                    if (manager != null)
                    {
                        manager.ChangePanel("FullVersionPresentation");
                        PlayerPrefs.SetInt("FullVersionPresentationDisplay", 0);
                    }
                }
                else if (manager != null)
                {
                    manager.ChangePanel("Menu");
                }
                PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "Menu");
            }
        }

        /// <summary>
        /// Pending pop-up state, shared by the methods above and read by OnGUI.
        /// </summary>
        private string m_errorText;
        private Action m_popUpOkButtonAction;
        private bool m_displayPopUp;
        private GUISkin m_skin = null;
    }
}
