// Stand-in for the Google Analytics client that the game finds in its scene: it prints each screen and event.
using UnityEngine;

public class Analytics : MonoBehaviour
{
    public string trackingID;

    public void Initialize()
    {
        Engine.Print("[analytics] tracking " + trackingID);
    }

    public static void changeScreen(string screen)
    {
        Engine.Print("[analytics] screen " + screen);
    }

    public static void sendEvent(string category, string action, string label, long value = -1)
    {
        Engine.Print("[analytics] event " + category + "/" + action + "/" + label + (value >= 0 ? "/" + value : string.Empty));
    }
}
