/*
 * Holds only public string constants and no logic, split by regions into an older group and a
 * current group, with the activity range strings nested inside the current group.
 */
namespace Selbenix.Framework {
  public class PlayerPrefsConst {
    #region PrefsOld Key
    /// <summary>
    /// Being const, these strings are copied into every compiled caller, so editing a value needs
    /// the callers rebuilt, and it is the stored text, not the member name, that gets matched.
    /// </summary>
    public const string PLAYER_PREFS_APP_LOCK_STATUS = "PlayerPrefsAppLockStatus";
    public const string PLAYER_PREFS_INAPP_STATUS = "PlayerPrefsInappStatus";
    public const string PLAYER_PREFS_SOUND_ON = "PlayerPrefsSoundOn";
    public const string PLAYER_PREFS_LANGUAGE = "PlayerPrefsLanguage";

    public const string PLAYER_PREFS_PREVIOUS_SCREEN = "PlayerPrefsPreviousScreen";
    /// <summary>
    /// From here to the end of the older group the values are bare words, without the prefix the
    /// entries above share.
    /// </summary>
    public const string PLAYER_PREFS_SPLASHSCREEN_VALUE = "Splashscreen";
    public const string PLAYER_PREFS_MENU_VALUE = "Menu";
    public const string PLAYER_PREFS_PREMENU_VALUE = "PreMenu";
    public const string PLAYER_PREFS_PARENTS_CORNER_VALUE = "ParentsCorner";
    public const string PLAYER_PREFS_ACTIVITY_ADDITION = "ActivityAddition";
    public const string PLAYER_PREFS_ACTIVITY_SUBSTRACTION = "ActivitySubtraction";
    public const string FULL_VERSION_PRESENTATION_VALUE = "FullVersionPresentation";
    public const string PLAYER_PREFS_SETTING_VALUE = "Settings";

    #endregion

    #region Current Prefs Key

    public const string FULL_VERSION_PRESENTATION_DISPLAY = "FullVersionPresentationDisplay";
    /// <summary>
    /// These two values start in lower case, and string comparison is case-sensitive, so the exact
    /// casing is part of the key.
    /// </summary>
    public const string SETTINGS_VIRTUAL_DRAWER_ACTIVE = "settingsDrawerActive";
    public const string SETTINGS_PLAYING_WITH_DOUBLE_ACTIVE = "settingsPlayingWithDoubleActive";
    #region ActivityAddition
    public const string PLAYER_PREFS_ACTIVITY_ADDITION_MIN_RANGE = "activityAdditionMinRange";
    public const string PLAYER_PREFS_ACTIVITY_ADDITION_MAX_RANGE = "activityAdditionMaxRange";
    #endregion
    #region ActivitySubtraction
    public const string PLAYER_PREFS_ACTIVITY_SUBTRACTION_MIN_RANGE = "activitySubtractionMinRange";
    public const string PLAYER_PREFS_ACTIVITY_SUBTRACTION_MAX_RANGE = "activitySubtractionMaxRange";
    #endregion
    #endregion
  }
}
