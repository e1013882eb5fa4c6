using UnityEngine;

namespace Selbenix.Framework {
    /// <summary>
    /// Activity manager is the class to manage all the activity scenes.
    /// 
    /// To create a new activity, attach this script to an empty GameObject.
    /// </summary>
    public class ActivityManagerFramework : MonoBehaviour
    {

        /// <summary>
        /// NEEDED  -Unlucky marbot mode-
        /// </summary>
        private ACTIVITY_MODE_ENUM m_currentMode;

        #region UnityBindings

        /// <summary>
        /// It's the home button. It only has two states (normal and pressed). When it's pressed it goes back to the menu scene.
        /// NEEDED    -Unlucky marbot mode-
        /// </summary>
        [SerializeField]
        private Selbenix.Framework.Interface.Button.SimpleButton m_homeButton;
        /// <summary>
        /// Added at runtime in Start.
        /// </summary>
        private Audio.LocalizedAudioResource m_homeSoundResource;

        [SerializeField]
        private Selbenix.Framework.Interface.Button.SimpleButton m_freeModeButton;
        [SerializeField]
        private Selbenix.Framework.Interface.Button.SimpleButton m_challenge1ModeButton;
        [SerializeField]
        private Selbenix.Framework.Interface.Button.SimpleButton m_challenge2ModeButton;
        [SerializeField]
        private Selbenix.Framework.Interface.Image.LocalizedImage m_freeModeImage;
        [SerializeField]
        private Selbenix.Framework.Interface.Image.LocalizedImage m_challenge1ModeImage;
        [SerializeField]
        private Selbenix.Framework.Interface.Image.LocalizedImage m_challenge2ModeImage;

        // <summary>
        // This is the identifier of the Free Mode image
        // This is a reference to Primary_Components.unity3d > TableManager.unity3d > Image.unity3d > imageVariant.unity3d
        // This variable is NEEDED for this unlucky marbot mode
        // Example : FreeMode 
        // </summary>
        [SerializeField]
        private string m_freeModeImageID = "FreeMode";
        /// <summary>
        /// This is the identifier of the Challenge1 Mode image
        /// This is a reference to Primary_Components.unity3d > TableManager.unity3d > Image.unity3d > imageVariant.unity3d
        /// This variable is NEEDED for this unlucky marbot mode
        /// Example : Challenge1Mode
        /// </summary>
        [SerializeField]
        private string m_challenge1ModeImageID = "Challenge1Mode";
        /// <summary>
        /// This is the identifier of the Challenge2 Mode image
        /// This is a reference to Primary_Components.unity3d > TableManager.unity3d > Image.unity3d > imageVariant.unity3d
        /// This variable is NEEDED for this unlucky marbot mode
        /// Example : Challenge2Mode
        /// </summary>
        [SerializeField]
        private string m_challenge2ModeImageID = "Challenge2Mode";

        /// <summary>
        /// Appended to the image IDs to pick the state variant. Example: "FreeMode" + "On" gives
        /// "FreeModeOn".
        /// </summary>
        private string m_suffixeOn = "On";
        private string m_suffixeOff = "Off";

        #endregion

        /// <summary>
        /// This is the callback for the change mode button click
        /// We need to notify the activityScript that the mode had changed
        /// </summary>
        public System.Action<ACTIVITY_MODE_ENUM> onChangeModeListener;

        /// <summary>
        /// The identify method that will be used to send data to GA (for the activity)
        /// NEEDED FOR ANALYTICS
        /// </summary>
        public string m_activityAnalyticsIdentifier;

        #region MonoBehaviour

        /// <summary>
        /// When the activity starts
        /// </summary>
        void Start()
        {
            //We stop any background music that could have been played during the menu
            Audio.SoundPlayer.StopMusic();

            m_homeSoundResource = gameObject.AddComponent<Audio.LocalizedAudioResource>();

            /* We save the start mode here */
            m_currentMode = ACTIVITY_MODE_ENUM.Free;

            // Music is paused only after the panel change has been requested.
            m_homeButton.onClicked += delegate (Interface.Button.SimpleButton _) {
                Audio.SoundPlayer.PlaySound(m_homeSoundResource.GetClip());
                PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "ActivityAddition");
                PanelManager panelManager = GameObject.FindObjectOfType<PanelManager>();
                panelManager.ChangePanel("Menu");
                // Pause music from activity
                Audio.SoundPlayer.PauseMusic();
            };

            // Each mode button acts only when switching to a different mode, so clicking the
            // current mode neither swaps images nor notifies. Exactly one image gets the On
            // suffix.
            m_freeModeButton.onClicked += delegate (Interface.Button.SimpleButton _)
            {
                if (m_currentMode != ACTIVITY_MODE_ENUM.Free)
                {
                    m_freeModeImage.ChangeImage(m_freeModeImageID + m_suffixeOn);
                    m_challenge1ModeImage.ChangeImage(m_challenge1ModeImageID + m_suffixeOff);
                    m_challenge2ModeImage.ChangeImage(m_challenge2ModeImageID + m_suffixeOff);

                    m_currentMode = ACTIVITY_MODE_ENUM.Free;
                    // onChangeModeListener is invoked without a null check, so it must be assigned
                    // before the first mode change.
                    onChangeModeListener(m_currentMode);
                }


            };
            // Same pattern as the free mode button, with Challenge1 as the only image set to On.
            m_challenge1ModeButton.onClicked += delegate (Interface.Button.SimpleButton _)
            {
                if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge1)
                {
                    m_freeModeImage.ChangeImage(m_freeModeImageID + m_suffixeOff);
                    m_challenge1ModeImage.ChangeImage(m_challenge1ModeImageID + m_suffixeOn);
                    m_challenge2ModeImage.ChangeImage(m_challenge2ModeImageID + m_suffixeOff);

                    m_currentMode = ACTIVITY_MODE_ENUM.Challenge1;
                    onChangeModeListener(m_currentMode);
                }
            };
            // Same pattern as the free mode button, with Challenge2 as the only image set to On.
            m_challenge2ModeButton.onClicked += delegate (Interface.Button.SimpleButton _)
            {
                if (m_currentMode != ACTIVITY_MODE_ENUM.Challenge2)
                {
                    m_freeModeImage.ChangeImage(m_freeModeImageID + m_suffixeOff);
                    m_challenge1ModeImage.ChangeImage(m_challenge1ModeImageID + m_suffixeOff);
                    m_challenge2ModeImage.ChangeImage(m_challenge2ModeImageID + m_suffixeOn);

                    m_currentMode = ACTIVITY_MODE_ENUM.Challenge2;
                    onChangeModeListener(m_currentMode);
                }
            };

            
            //Screen tracking google analytics
            if (!(m_activityAnalyticsIdentifier.Equals(string.Empty)))
            {
                Analytics.changeScreen(m_activityAnalyticsIdentifier);
            }
        }

        private void GoToSettings()
        {
            PanelManager panelManager = GameObject.FindObjectOfType<PanelManager>();
            // Does nothing when no PanelManager exists.
            if (panelManager != null)
            {
                PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "ActivityAddition");
                panelManager.ChangePanel("Settings");
            }
        }

        void Update()
        {

        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity passes false when the application resumes, so this sends a wake event.
            if (!pauseStatus)
            {
                Analytics.sendEvent("application", "lancement", "application_reveil", -1);
            }
        }
        #endregion


        /// <summary>
        /// Get the current mode of the game
        /// </summary>
        /// <returns> The current mode </returns>
        public ACTIVITY_MODE_ENUM GetCurrentMode { get { return m_currentMode; } }
    }
}
