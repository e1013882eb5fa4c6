/*
 * Holds the string identifiers for sounds in one class, so each name is spelled in one place.
 */
using UnityEngine;

public class SoundNameConst  {

    /// <summary>
    /// Static readonly fields are set once when the class is first used and cannot be reassigned.
    /// Field names and their values differ in places, for example pacmanChantID holds "perleChant",
    /// so match sounds by the value and not by the field name.
    /// </summary>
    public static readonly string perleNameID = "perle";
    public static readonly string pacmanChantID = "perleChant";
    public static readonly string pacmanCoucouID = "coucou";
    public static readonly string pacmanCrounchID = "crounch";
    public static readonly string pacmanFuiteID = "fuite-perle";
    public static readonly string pieuvreStartID = "pieuvre-rouge";
    public static readonly string pacmanHappy2ID = "happy2";
    public static readonly string pacmanInterroID = "interro";
    public static readonly string popNameID = "pop";
    public static readonly string pacmanAimanteeID = "perle-aimantee";
    public static readonly string pacmanRonronID = "ronron";
    public static readonly string inversionLabel = "inversion-chiffre";
    public static readonly string pacmanSoulageID = "soulage";
    public static readonly string pieuvreStartSubID = "pieuvre-rose";
    public static readonly string dizaineTransoPerleID = "transo-perles";
    public static readonly string pacmanTristeEnnuiID = "triste-ennui";

}
