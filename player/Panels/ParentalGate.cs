// A parental gate: a LockPanelManager, whose panel holds the code to dial, three rolls
// of digits, a validate and a return button. PreMenu and Menu share the scene's; FullVersionPresentation holds its own.
using Selbenix.Framework;
using Selbenix.Framework.Interface.Image;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds a lock panel of three vertical digit rolls with a code label, validate and return
    /// buttons. The inner panel starts hidden.
    /// </summary>
    public static class ParentalGate
    {
        /// <summary>
        /// Each roll choice is 100 long with a 20 gap.
        /// </summary>
        public const int ChoiceLength = 100;
        public const int SpaceLength = 20;

        public static LockPanelManager Build(Transform parent)
        {
            GameObject gate = SceneKit.Obj(parent, "ParentalGate", typeof(UIPanel));
            LockPanelManager manager = gate.AddComponent<LockPanelManager>();
            GameObject panel = SceneKit.Obj(gate.transform, "LockPanel");
            manager.m_lockPanel = panel;
            manager.m_codeLabel = SceneKit.Label(panel.transform, "Code", string.Empty);
            // Three rolls are placed at x -150, 0 and 150.
            manager.m_rolls = new Roll[3];
            for (int r = 0; r < 3; r++)
            {
                manager.m_rolls[r] = BuildRoll(panel.transform, "Roll" + (r + 1), new Vector3(-150 + 150 * r, 0, 0));
            }
            manager.m_validateButton = SceneKit.Button(panel.transform, "Validate");
            manager.m_returnButton = SceneKit.Button(panel.transform, "Return");
            // Only the inner LockPanel is hidden. The gate object holding the manager stays
            // active.
            panel.SetActive(false);
            return manager;
        }

        private static Roll BuildRoll(Transform parent, string name, Vector3 position)
        {
            GameObject go = SceneKit.Obj(parent, name, position, typeof(BoxCollider));
            Roll roll = go.AddComponent<Roll>();
            roll.m_isVertical = true;
            // This is 3 × (100 + 20) = 360, the length of three choices with their gaps.
            roll.m_displayLength = 3 * (ChoiceLength + SpaceLength);
            roll.m_choiceLength = ChoiceLength;
            roll.m_spaceLength = SpaceLength;
            roll.m_approachSpeed = 600;
            roll.m_rollSound = "roll";
            roll.m_choicePanel = SceneKit.Obj(go.transform, "Choices");
            roll.m_choices = new string[10];
            roll.m_choiceImages = new LocalizedImage[10];
            for (int i = 0; i < 10; i++)
            {
                // Choice i is the string of i, shown by the image "digit-" + i, so "0" to "9" in
                // order.
                roll.m_choices[i] = i.ToString();
                roll.m_choiceImages[i] = SceneKit.Image(roll.m_choicePanel.transform, "Digit" + i, "digit-" + i);
            }
            return roll;
        }
    }
}
