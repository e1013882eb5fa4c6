// The one scene of the game, as the Unity editor would hold it: the objects, their components and the
// references that the inspector would set.
using UnityEngine;

namespace Player
{
    public static class Scene
    {
        public static void Build()
        {
            GameObject camera = new GameObject("Camera", typeof(Camera));
            GameObject detection = new GameObject("GameController2");
            detection.AddComponent<GameController2>().configFile = Resources.Load<TextAsset>("Config/DeviceConfig");
        }
    }
}
