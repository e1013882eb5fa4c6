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
            SceneKit.Set(display, "m_leftOperandBorder", kit.m_leftBorder);
            SceneKit.Set(display, "m_operatorSprite", kit.m_operator);
            SceneKit.Set(display, "m_rightOperandBorder", kit.m_rightBorder);
            SceneKit.Set(display, "m_equalSprite", kit.m_equal);
            SceneKit.Set(display, "m_answerBorder", kit.m_answerBorder);
            SceneKit.Set(display, "m_leftOperandUnitLabel", kit.m_leftUnitLabel);
            SceneKit.Set(display, "m_leftOperandTenLabel", kit.m_leftTenLabel);
            SceneKit.Set(display, "m_rightOperandLabel", kit.m_rightLabel);
            SceneKit.Set(display, "m_answerLabel", kit.m_answerUnitLabel);

            BallsMainManagerSubtraction balls = kit.m_balls.AddComponent<BallsMainManagerSubtraction>();
            SceneKit.Set(balls, "m_leftBallsManager", kit.m_leftBalls);
            SceneKit.Set(balls, "m_rightBallsManager", kit.m_rightBalls);
            SceneKit.Set(balls, "m_answerBallsManager", kit.m_answerBalls);
            SceneKit.Set(balls, "m_pieuvreManager", kit.m_pieuvre);

            ActivitySubtractionManager activity = kit.Activity().AddComponent<ActivitySubtractionManager>();
            SceneKit.Set(activity, "m_inputReader", kit.m_inputReader);
            SceneKit.Set(activity, "m_inputReaderCustom", kit.m_inputReaderCustom);
            SceneKit.Set(activity, "m_leftOperandBorder", kit.m_leftBorder.gameObject);
            SceneKit.Set(activity, "m_rightOperandBorder", kit.m_rightBorder.gameObject);
            SceneKit.Set(activity, "m_answerBorder", kit.m_answerBorder.gameObject);
            SceneKit.Set(activity, "m_plusSprite", kit.m_operator.gameObject);
            SceneKit.Set(activity, "m_equalSprite", kit.m_equal.gameObject);
            SceneKit.Set(activity, "m_answerBallAreaSprite", kit.m_answerBalls.GetComponentInChildren<AlphaApplier>().gameObject);
            SceneKit.Set(activity, "m_rightBallAreaSprite", kit.m_rightArea.gameObject);
            SceneKit.Set(activity, "m_mainDisplayManager", display);
            SceneKit.Set(activity, "m_ballsMainManager", balls);
            SceneKit.Set(activity, "m_leftDraggable", kit.m_leftUnitLabel.GetComponent<CustomDraggablePieceReset>());
            SceneKit.Set(activity, "m_rightDraggable", kit.m_rightLabel.GetComponent<CustomDraggablePieceReset>());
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
