/*
 * Reads game settings from PlayerPrefs, each with a fallback used when the key was never saved.
 * The two flags read as true only when the stored value is exactly 1. The range getters return
 * minimum and maximum values for addition (defaults 1 and 19) and subtraction (defaults 1 and 10).
 */
using UnityEngine;

public class PlusOuMoinsSettings  {

    public static bool IsVirtualDrawerActive()
    {
        return PlayerPrefs.GetInt("settingsDrawerActive", 1) == 1;
    }
    public static bool IsPlayingWithDoublesActive()
    {

        return PlayerPrefs.GetInt("settingsPlayingWithDoubleActive", 0) == 1;

    }
    public static int GetAdditionMaxRange()
    {
        return PlayerPrefs.GetInt("activityAdditionMaxRange", 19);
    }
    public static int GetAdditionMinRange()
    {
        return PlayerPrefs.GetInt("activityAdditionMinRange", 1);
    }
    public static int GetSubtractionMaxRange()
    {
        return PlayerPrefs.GetInt("activitySubtractionMaxRange", 10);
    }
    public static int GetSubtractionMinRange()
    {
        return PlayerPrefs.GetInt("activitySubtractionMinRange", 1);
    }
}
