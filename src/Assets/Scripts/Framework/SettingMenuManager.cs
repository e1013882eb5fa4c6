/*
 * Runs the settings panel. Start wires the return button and builds two ON/OFF toggles and two
 * range sliders from the saved PlusOuMoinsSettings values. The callbacks write toggle states and
 * slider ends straight to PlayerPrefs as the player changes them, so there is no separate save
 * step. Slider callbacks are subscribed before the sliders are initialised, so any change events
 * raised during initialisation are stored too.
 */
namespace Selbenix.Framework
{
    using Selbenix.Framework.Audio;
    using Selbenix.Framework.Interface.Button;
    using System;
    using UnityEngine;

    public class SettingMenuManager : MonoBehaviour
    {
        public string m_buttonSound;
        public StateButton m_iPlayWithDouble;
        public StateButton m_iSeeVirtualDrawer;
        public string m_toggleOffKey;
        public string m_toggleOnKey;
        public SimpleButton m_returnButton;
        public SliderManager m_boardAdditionSliderManager;
        public UISlider m_minSliderAddition;
        public UISlider m_maxSliderAddition;
        public SliderManager m_boardSubtractionSliderManager;
        public UISlider m_minSliderSubtraction;
        public UISlider m_maxSliderSubtraction;

        /// <summary>
        /// Clamps the stored lower bound to at least 1, so a slider value of 0 is saved as 1. The
        /// float argument is ignored.
        /// </summary>
        private void ChangeAdditionSliderMinValue(int valueInt, float valueFloat)
        {
            PlayerPrefs.SetInt("activityAdditionMinRange", Mathf.Max(valueInt, 1));
        }

        private void ChangeSubtractionSliderMinValue(int valueInt, float valueFloat)
        {
            PlayerPrefs.SetInt("activitySubtractionMinRange", Mathf.Max(valueInt, 1));
        }

        private void checkRangeAddition()
        {
            this.m_boardAdditionSliderManager.checkRangeAddition();
        }

        private void checkRangeSubtraction()
        {
            this.m_boardSubtractionSliderManager.checkRangeAddition();
        }

        /// <summary>
        /// Clamps the addition upper bound to at most 19, so a value of 25 is saved as 19.
        /// </summary>
        private void ChangeAdditionSliderMaxValue(int valueInt, float valueFloat)
        {
            PlayerPrefs.SetInt("activityAdditionMaxRange", Mathf.Min(valueInt, 19));
        }

        /// <summary>
        /// Subtraction's upper bound is capped at 10 rather than 19.
        /// </summary>
        private void ChangeSubtractionSliderMaxValue(int valueInt, float valueFloat)
        {
            PlayerPrefs.SetInt("activitySubtractionMaxRange", Mathf.Min(valueInt, 10));
        }

        /// <summary>
        /// Both states are registered on each toggle before SetState selects one from the saved
        /// setting.
        /// </summary>
        private void InitializeSettingsPanel()
        {
            this.InitializeStateButton(this.m_iSeeVirtualDrawer, "settingsDrawerActive");
            this.InitializeStateButton(this.m_iPlayWithDouble, "settingsPlayingWithDoubleActive");
            if (PlusOuMoinsSettings.IsVirtualDrawerActive())
            {
                this.m_iSeeVirtualDrawer.SetState("ON");
            }
            else
            {
                this.m_iSeeVirtualDrawer.SetState("OFF");
            }
            if (PlusOuMoinsSettings.IsPlayingWithDoublesActive())
            {
                this.m_iPlayWithDouble.SetState("ON");
            }
            else
            {
                this.m_iPlayWithDouble.SetState("OFF");
            }

            int maxAdditionRange = PlusOuMoinsSettings.GetAdditionMaxRange();
            int minAddtionRange = PlusOuMoinsSettings.GetAdditionMinRange();

            int maxSubtractionRange = PlusOuMoinsSettings.GetSubtractionMaxRange();
            int minSubtractionRange = PlusOuMoinsSettings.GetSubtractionMinRange();

            this.m_boardAdditionSliderManager.onMinValueChanged += new Action<int, float>(this.ChangeAdditionSliderMinValue);
            this.m_boardAdditionSliderManager.onMaxValueChanged += new Action<int, float>(this.ChangeAdditionSliderMaxValue);
            this.m_boardSubtractionSliderManager.onMinValueChanged += new Action<int, float>(this.ChangeSubtractionSliderMinValue);
            this.m_boardSubtractionSliderManager.onMaxValueChanged += new Action<int, float>(this.ChangeSubtractionSliderMaxValue);
            // The saved ranges are clamped the same way the change callbacks clamp them, so an
            // out-of-range preference starts at the limit; an addition max of 30, for example,
            // starts at 19.
            this.m_boardAdditionSliderManager.InitializeSliderStart(Mathf.Max(minAddtionRange, 1), Mathf.Min(maxAdditionRange, 19));
            this.m_boardSubtractionSliderManager.InitializeSliderStart(Mathf.Max(minSubtractionRange, 1), Mathf.Min(maxSubtractionRange, 10));
        }

        /// <summary>
        /// Adds "ON" and "OFF" states that store 1 or 0 under the given key, with the same labels
        /// and sound for both toggles. Switching a toggle on also asks the addition slider to
        /// recheck its range.
        /// </summary>
        private void InitializeStateButton(StateButton stateButton, string playerPrefsKey)
        {
            stateButton.AddState("ON", this.m_toggleOnKey, string.Empty, this.m_buttonSound, delegate (StateButton _) {
                PlayerPrefs.SetInt(playerPrefsKey, 1);
                checkRangeAddition();
            });
            stateButton.AddState("OFF", this.m_toggleOffKey, string.Empty, this.m_buttonSound, delegate (StateButton _) {
                PlayerPrefs.SetInt(playerPrefsKey, 0);
            });
        }

        private void Start()
        {
            // On return, "Settings" is recorded as the previous screen and the panel changes to
            // "Menu", but only when a PanelManager exists; the music is paused in either case.
            this.m_returnButton.onClicked = delegate (SimpleButton _) {
                SoundPlayer.PauseMusic();
                PanelManager manager = FindObjectOfType<PanelManager>();
                if (manager != null)
                {
                    string previousScreen = PlayerPrefs.GetString("PlayerPrefsPreviousScreen");
                    PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "Settings");
                    manager.ChangePanel("Menu");
                }
            };
            this.InitializeSettingsPanel();
        }

        private void Update() { }
    }
}
