// The home screen (Menu): sound, language, settings and parents' corner buttons, the activity buttons,
// a locked activity, the language screen and the octopus.
using Selbenix.Framework;
using Selbenix.Framework.Interface.Button;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the home screen. It takes a lock manager made elsewhere and fills the MenuManager's
    /// buttons, images, the language screen and the octopus.
    /// </summary>
    public static class MenuPanel
    {
        /// <summary>
        /// The gate is built by the caller, so this screen uses whichever lock manager the caller
        /// passes.
        /// </summary>
        public static GameObject Build(Transform parent, LockPanelManager gate)
        {
            GameObject panel = SceneKit.Panel(parent, "Menu");
            MenuManager manager = panel.AddComponent<MenuManager>();
            manager.m_lockManager = gate;
            manager.m_backgroundMusic = "music";
            // The sound button is a state button whose two looks are named by soundOn and
            // soundOff.
            manager.m_soundButton = SceneKit.StateButton(panel.transform, "SoundButton");
            manager.m_soundOnImage = "soundOn";
            manager.m_soundOffImage = "soundOff";
            manager.m_languageButton = SceneKit.Button(panel.transform, "LanguageButton");
            manager.m_settingButton = SceneKit.Button(panel.transform, "SettingsButton");
            SceneKit.Animation(manager.m_settingButton.gameObject, new AnimationClip("SettingsButtonAnimation", 1f));
            manager.m_parentsCornerButton = SceneKit.Button(panel.transform, "ParentsCornerButton");

            ActivityButton addition = SceneKit.Button<ActivityButton>(panel.transform, "AdditionButton");
            // The level names match the activity panels' names, "ActivityAddition" and
            // "ActivitySubtraction".
            addition.m_activityLevel = "ActivityAddition";
            addition.m_analyticsIdentifier = "accueil_addition";
            ActivityButton subtraction = SceneKit.Button<ActivityButton>(panel.transform, "SubtractionButton");
            subtraction.m_activityLevel = "ActivitySubtraction";
            subtraction.m_analyticsIdentifier = "accueil_soustraction";
            SimpleButton locked = SceneKit.Button(panel.transform, "LockedActivityButton");
            manager.m_lockedActivitiesButton = new SimpleButton[] { locked };
            // Four buttons are listed here. Sound, language and parents' corner are not among
            // them.
            manager.m_buttonsToDisable = new AbstractButton[] { addition, subtraction, locked, manager.m_settingButton };

            GameObject language = SceneKit.Obj(panel.transform, "LanguageScreen", typeof(UIPanel));
            manager.m_languageScreen = language.GetComponent<UIPanel>();
            // The language screen has two exit buttons, the plain exit and the French choice.
            manager.m_languageMenuExitButtons = new SimpleButton[] {
                SceneKit.Button(language.transform, "LanguageExitButton"),
                SceneKit.Button(language.transform, "LanguageFrenchButton")
            };

            GameObject octopus = SceneKit.Obj(panel.transform, "Octopus", typeof(BoxCollider));
            PieuvreMenuManager pieuvre = octopus.AddComponent<PieuvreMenuManager>();
            SceneKit.Set(pieuvre, "m_pieuvreSprite", SceneKit.Image(octopus.transform, "Sprite", "droite"));
            // The octopus starts with the "droite" image and a neutre time of 3f.
            SceneKit.Set(pieuvre, "m_timeInNeutreAnim", 3f);
            return panel;
        }
    }
}
