// The addition activity (ActivityAddition): the shared parts of ActivityKit driven by the addition's display,
// balls and activity managers.
using UnityEngine;

namespace Player
{
    public static class ActivityAdditionPanel
    {
        public static GameObject Build(Transform parent)
        {
            ActivityKit kit = ActivityKit.Build(parent, "ActivityAddition", "plus");

            MainUpDisplayAdditionManager display = kit.m_display.AddComponent<MainUpDisplayAdditionManager>();
            SceneKit.Set(display, "m_leftOperandBorder", kit.m_leftBorder);
            SceneKit.Set(display, "m_operatorSprite", kit.m_operator);
            SceneKit.Set(display, "m_rightOperandBorder", kit.m_rightBorder);
            SceneKit.Set(display, "m_equalSprite", kit.m_equal);
            SceneKit.Set(display, "m_answerBorder", kit.m_answerBorder);
            SceneKit.Set(display, "m_leftOperandUnitLabel", kit.m_leftUnitLabel);
            SceneKit.Set(display, "m_leftOperandTenLabel", kit.m_leftTenLabel);
            SceneKit.Set(display, "m_rightOperandLabel", kit.m_rightLabel);
            SceneKit.Set(display, "m_answerTenLabel", kit.m_answerTenLabel);
            SceneKit.Set(display, "m_answerUnitLabel", kit.m_answerUnitLabel);

            BallsMainManagerAddition balls = kit.m_balls.AddComponent<BallsMainManagerAddition>();
            SceneKit.Set(balls, "m_leftBallsManager", kit.m_leftBalls);
            SceneKit.Set(balls, "m_rightBallsManager", kit.m_rightBalls);
            SceneKit.Set(balls, "m_answerBallsManager", kit.m_answerBalls);
            SceneKit.Set(balls, "m_pieuvreManager", kit.m_pieuvre);

            ActivityAdditionManager activity = kit.Activity().AddComponent<ActivityAdditionManager>();
            SceneKit.Set(activity, "m_inputReader", kit.m_inputReader);
            SceneKit.Set(activity, "m_inputReaderCustom", kit.m_inputReaderCustom);
            SceneKit.Set(activity, "m_leftOperandBorder", kit.m_leftBorder.gameObject);
            SceneKit.Set(activity, "m_rightOperandBorder", kit.m_rightBorder.gameObject);
            SceneKit.Set(activity, "m_answerBorder", kit.m_answerBorder.gameObject);
            SceneKit.Set(activity, "m_plusSprite", kit.m_operator.gameObject);
            SceneKit.Set(activity, "m_equalSprite", kit.m_equal.gameObject);
            SceneKit.Set(activity, "m_leftBallAreaSprite", kit.m_leftArea.gameObject);
            SceneKit.Set(activity, "m_rightBallAreaSprite", kit.m_rightArea.gameObject);
            SceneKit.Set(activity, "m_mainDisplayManager", display);
            SceneKit.Set(activity, "m_ballsMainManager", balls);
            SceneKit.Set(activity, "m_leftDraggable", kit.m_leftUnitLabel.GetComponent<CustomDraggablePieceReset>());
            SceneKit.Set(activity, "m_rightDraggable", kit.m_rightLabel.GetComponent<CustomDraggablePieceReset>());
            SceneKit.Set(activity, "m_tenAnswerDraggable", kit.m_answerTenLabel.GetComponent<CustomDraggablePieceReset>());
            SceneKit.Set(activity, "m_unitAnswerDraggable", kit.m_answerUnitLabel.GetComponent<CustomDraggablePieceReset>());
            return kit.m_panel;
        }
    }
}
