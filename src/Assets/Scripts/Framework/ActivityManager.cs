using UnityEngine;

namespace Selbenix.Framework {
    /// <summary>
    /// Activity manager is the class to manage all the activity scenes.
    /// 
    /// To create a new activity, attach this script to an empty GameObject.
    /// </summary>
    public class ActivityManager : MonoBehaviour
    {
        /// <summary>
        /// Max time in second for the help button to appear
        /// </summary>
        public const float MAX_TIME_HELP_BUTTON = 10.0f;

        /// <summary>
        /// Time in second of the pressed mode for the help button
        /// </summary>
        public const float TIME_APPEAR_HELP_BUTTON = 2f;

        /// <summary>
        /// The name of the challenge mode
        /// </summary>
        public const string CHALLENGE_MODE = "ChallengeDefi";

        /// <summary>
        /// The name of the free mode
        /// </summary>
        public const string FREE_MODE = "FreeMode";


        /// <summary>
        /// Holds FREE_MODE or CHALLENGE_MODE. It is set in Start and then only by the mode button
        /// state callbacks.
        /// </summary>
        private string m_currentMode;

        /// <summary>
        /// It's the home button. It only has two states (normal and pressed). When it's pressed it goes back to the menu scene.
        /// </summary>
        public Interface.Button.SimpleButton m_homeButton;

        /// <summary>
        /// The home sound. It's a localized sound.
        /// </summary>
        public string m_homeSound;
        private Audio.LocalizedAudioResource m_homeSoundResource;

        /// <summary>
        /// The temp button for the mode
        /// </summary>
        public Interface.Button.StateButton m_modeButton;
        public string m_freeModeImage;
        public string m_pressedFreeModeImage;
        public string m_freeModeSound;
        public string m_challengeModeImage;
        public string m_pressedChallengeModeImage;
        public string m_challengeModeSound;

        public string m_menuLevel;

        /// <summary>
        /// The identify method that will be used to send data to GA (for the activity)
        /// </summary>
        public string m_activityAnalyticsIdentifier;

        //Callback for the activity "Addition"
        public static bool boolHasAlreadyBeenClicked = false;
        #region MonoBehaviour

        void Start()
        {
            //We stop any background music that could have been played during the menu
            Audio.SoundPlayer.StopMusic();

            // The audio resource is added at runtime, and its name comes from m_homeSound.
            m_homeSoundResource = gameObject.AddComponent<Audio.LocalizedAudioResource>();
            m_homeSoundResource.SetResourceName(m_homeSound);

            m_homeButton.onClicked += delegate ( Interface.Button.SimpleButton _ ) { 
            
                Audio.SoundPlayer.PlaySound(m_homeSoundResource.GetClip());              
                // The previous screen key is written before switching to the Menu panel.
                PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "ActivityAddition");
                PanelManager panelManager = GameObject.FindObjectOfType<PanelManager>();
                panelManager.ChangePanel("Menu");               
            };

            // The mode constants double as state names. Each state's callback updates
            // m_currentMode.
            m_modeButton.AddState(FREE_MODE, m_freeModeImage, m_pressedFreeModeImage, m_freeModeSound, ActiveFreeMode);
            m_modeButton.AddState(CHALLENGE_MODE, m_challengeModeImage, m_pressedChallengeModeImage, m_challengeModeSound, ActiveChallengeMode);
            m_currentMode = FREE_MODE;

            //Screen tracking google analytics
            if (!(m_activityAnalyticsIdentifier.Equals(string.Empty)))
            {
                Analytics.changeScreen(m_activityAnalyticsIdentifier);
            }

            

        }
      
    
        void Update()
        {
           
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity passes false when the application resumes, so this sends a wake event. No
            // value is attached, given as -1.
            if (!pauseStatus)
            {
                Analytics.sendEvent("application", "lancement", "application_reveil", -1);
            }
        }
        #endregion

        #region State methods
        private void ActiveFreeMode(Interface.Button.StateButton but)
        {
            m_currentMode = FREE_MODE;
        }

        private void ActiveChallengeMode(Interface.Button.StateButton but)
        {
            m_currentMode = CHALLENGE_MODE;
        }

        #endregion

        /// <summary>
        /// Returns FREE_MODE until the challenge state callback runs.
        /// </summary>
        public string GetCurrentMode()
        {
            return m_currentMode;
        }
    }
}
