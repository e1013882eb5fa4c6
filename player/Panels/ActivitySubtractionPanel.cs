// The subtraction activity (ActivitySubtraction): the shared parts of ActivityKit driven by the subtraction's
// display, balls and activity managers, with the clips that swap the operands when the right one is larger.
using Selbenix.Framework;
using UnityEngine;

namespace Player
{
    public static class ActivitySubtractionPanel
    {
        public static GameObject Build(Transform parent)
        {
            ActivityKit kit = ActivityKit.Build(parent, "ActivitySubtraction", "minus");
            SceneKit.Animation(kit.m_leftUnitLabel.gameObject, new AnimationClip("ReverseLeftLabelAnimation", 1f, 1f, "handleReverseAnimationEnd"));
            SceneKit.Animation(kit.m_rightLabel.gameObject, new AnimationClip("ReverseRightLabelAnimation", 1f, 1f, "handleReverseAnimationEnd"));
            // The scene is saved in the free mode's layout: the activity reads its zones from it when it starts.
            Place(kit.m_leftBorder, new Vector3(125, 0, 0), new Vector3(268, 380, 0));
            Place(kit.m_rightBorder, new Vector3(134, 0, 0), new Vector3(268, 380, 0));
            Place(kit.m_answerBorder, new Vector3(-45, 0, 0), new Vector3(430, 383, 0));
            // Challenge 2: the left operand's balls are dragged into the answer's and the right operand's zones.
            VirtualDrawerCustom ballsDrawer = kit.m_panel.GetComponentInChildren<VirtualDrawerCustom>();
            foreach (BallsScript ball in kit.m_leftBalls.getBalls())
            {
                ballsDrawer.m_draggablePieces.Add(ball.GetComponent<DraggablePiece>());
            }

            MainUpDisplaySubtractionManager display = kit.m_display.AddComponent<MainUpDisplaySubtractionManager>();
            SceneKit.Set(display, "m_answerLabel", kit.m_answerUnitLabel);
            BallsMainManagerSubtraction balls = kit.m_balls.AddComponent<BallsMainManagerSubtraction>();
            ActivitySubtractionManager activity = kit.Activity().AddComponent<ActivitySubtractionManager>();
            kit.Wire(display, balls, activity);
            // The answer's ball zone: the sprite that blinks under the answer's balls.
            SceneKit.Set(activity, "m_answerBallAreaSprite", kit.m_answerBalls.GetComponentInChildren<AlphaApplier>().gameObject);
            SceneKit.Set(activity, "m_answerDraggable", kit.m_answerUnitLabel.GetComponent<CustomDraggablePieceReset>());
            return kit.m_panel;
        }

        private static void Place(UISprite border, Vector3 localPosition, Vector3 size)
        {
            border.transform.localPosition = localPosition;
            border.transform.localScale = size;
        }
    }
}
