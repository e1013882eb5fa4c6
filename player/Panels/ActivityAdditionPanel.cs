// The addition activity (ActivityAddition): the shared parts of ActivityKit driven by the addition's display,
// balls and activity managers.
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the addition activity's panel: it makes the shared parts with ActivityKit.Build, adds
    /// the addition's display, balls and activity managers onto the kit's objects, connects the
    /// shared references through kit.Wire, then hands the activity manager the few references only
    /// addition takes.
    /// </summary>
    public static class ActivityAdditionPanel
    {
        public static GameObject Build(Transform parent)
        {
            // The name becomes the panel's name, and Activity() reuses it as the analytics
            // identifier. "plus" is the image shown by the operator sign.
            ActivityKit kit = ActivityKit.Build(parent, "ActivityAddition", "plus");

            MainUpDisplayAdditionManager display = kit.m_display.AddComponent<MainUpDisplayAdditionManager>();
            SceneKit.Set(display, "m_answerTenLabel", kit.m_answerTenLabel);
            SceneKit.Set(display, "m_answerUnitLabel", kit.m_answerUnitLabel);
            BallsMainManagerAddition balls = kit.m_balls.AddComponent<BallsMainManagerAddition>();
            // Activity() reads m_panel, so it can only be called after Build.
            ActivityAdditionManager activity = kit.Activity().AddComponent<ActivityAdditionManager>();
            // Wire passes the references both operations share. The three lines after it add the
            // ones only the addition manager takes.
            kit.Wire(display, balls, activity);
            SceneKit.Set(activity, "m_leftBallAreaSprite", kit.m_leftArea.gameObject);
            // GetComponent finds a CustomDraggablePieceReset here because DigitLabel added one to
            // each answer label during Build.
            SceneKit.Set(activity, "m_tenAnswerDraggable", kit.m_answerTenLabel.GetComponent<CustomDraggablePieceReset>());
            SceneKit.Set(activity, "m_unitAnswerDraggable", kit.m_answerUnitLabel.GetComponent<CustomDraggablePieceReset>());
            return kit.m_panel;
        }
    }
}
