// The parents' corner (ParentsCorner): home, buy-full, idea, Facebook and Twitter buttons, the happy, neutral
// and sad buttons with their clouds (positive: rate; problem: contact), the newsletter's mail field and button.
// PLUSOUMOINS_NEWSLETTER_URL, when given, is where the newsletter form is posted.
using System;
using System.Collections.Generic;
using Selbenix.Framework;
using Selbenix.Framework.Interface.Button;
using Selbenix.Framework.Interface.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the parents' corner: the buttons, a mail input with its button, and two hidden
    /// clouds, each with its own exit button.
    /// </summary>
    public static class ParentsCornerPanel
    {
        public static GameObject Build(Transform parent)
        {
            GameObject panel = SceneKit.Panel(parent, "ParentsCorner");
            ParentsCornerManager manager = panel.AddComponent<ParentsCornerManager>();
            // The variable is read when the panel is built. When it is unset or empty,
            // NEWSLETTER_URL keeps the manager's own value.
            string newsletterUrl = Environment.GetEnvironmentVariable("PLUSOUMOINS_NEWSLETTER_URL");
            if (!string.IsNullOrEmpty(newsletterUrl))
            {
                manager.NEWSLETTER_URL = newsletterUrl;
            }
            manager.m_homeButton = SceneKit.Button(panel.transform, "HomeButton");
            manager.m_buyFullButton = SceneKit.Button(panel.transform, "BuyFullButton");
            manager.m_ideaButton = SceneKit.Button(panel.transform, "IdeaButton");
            manager.m_fbButton = SceneKit.Button(panel.transform, "FacebookButton");
            manager.m_twittButton = SceneKit.Button(panel.transform, "TwitterButton");
            manager.m_happyButton = SceneKit.Button(panel.transform, "HappyButton");
            manager.m_neutralButton = SceneKit.Button(panel.transform, "NeutralButton");
            manager.m_sadButton = SceneKit.Button(panel.transform, "SadButton");

            // The mail input carries a BoxCollider and a UIInput. Its child label has a
            // LocalizedText, and the input starts with the text "email...".
            manager.m_mailInput = SceneKit.Obj(panel.transform, "MailInput", typeof(BoxCollider), typeof(UIInput)).GetComponent<UIInput>();
            manager.m_mailInput.label = SceneKit.Label(manager.m_mailInput.transform, "Label", string.Empty);
            manager.m_mailInput.label.gameObject.AddComponent<LocalizedText>();
            manager.m_mailInput.text = "email...";
            manager.m_mailButton = SceneKit.Button(panel.transform, "MailButton");

            // Cloud appends each cloud's exit button as it goes, so index 0 is the positive
            // cloud's and index 1 the problem cloud's.
            manager.m_exitCloudButtons = new List<SimpleButton>();
            manager.m_positivCloud = Cloud(panel.transform, "PositiveCloud", manager.m_exitCloudButtons);
            // The rate and contact buttons are children of their clouds, so they are hidden along
            // with them.
            manager.m_noteButton = SceneKit.Button(manager.m_positivCloud.transform, "RateButton");
            manager.m_problemCloud = Cloud(panel.transform, "ProblemCloud", manager.m_exitCloudButtons);
            manager.m_contactUsButton = SceneKit.Button(manager.m_problemCloud.transform, "ContactButton");
            return panel;
        }

        private static UIPanel Cloud(Transform parent, string name, List<SimpleButton> exitButtons)
        {
            GameObject cloud = SceneKit.Obj(parent, name, typeof(UIPanel));
            exitButtons.Add(SceneKit.Button(cloud.transform, "ExitButton"));
            // The cloud is hidden only after its exit button has been added beneath it.
            cloud.SetActive(false);
            return cloud.GetComponent<UIPanel>();
        }
    }
}
