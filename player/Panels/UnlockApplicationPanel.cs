// The device choice for piece detection (UnlockApplication): a roll of the device table's tablets, each a
// label made from a prefab, and a return button. PreMenu's UnlockButton opens it.
using UnityEngine;

namespace Player
{
    public static class UnlockApplicationPanel
    {
        public const int ChoiceLength = 60;
        public const int SpaceLength = 20;

        public static GameObject Build(Transform parent)
        {
            GameObject panel = SceneKit.Panel(parent, "UnlockApplication");
            UnlockApplicationManager manager = panel.AddComponent<UnlockApplicationManager>();
            GameObject go = SceneKit.Obj(panel.transform, "Roll", typeof(BoxCollider));
            RollUnlockPanel roll = go.AddComponent<RollUnlockPanel>();
            roll.m_isVertical = true;
            roll.m_displayLength = 7 * (ChoiceLength + SpaceLength);
            roll.m_choiceLength = ChoiceLength;
            roll.m_spaceLength = SpaceLength;
            roll.m_approachSpeed = 600;
            roll.m_rollSound = "roll";
            roll.m_choicePanel = SceneKit.Obj(go.transform, "Choices");
            GameObject label = SceneKit.Obj(null, "DeviceLabel", typeof(UILabel));
            Engine.MakePrefab(label);
            SceneKit.Set(roll, "m_UILabelPrefab", label);
            manager.m_roll = roll;
            manager.m_returnButton = SceneKit.Button(panel.transform, "Return");
            return panel;
        }
    }
}
