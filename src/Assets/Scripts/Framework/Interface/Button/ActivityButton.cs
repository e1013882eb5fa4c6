/*
 * After the base click handling, records Menu as the previous screen in PlayerPrefs and asks the
 * scene's PanelManager to switch to the panel named by m_activityLevel. An empty name skips both
 * steps.
 */
using System;
using UnityEngine;
using Selbenix.Framework.Interface.Button;

namespace Selbenix.Framework.Interface.Button
{
    public class ActivityButton : SimpleButton
    {
        public string m_activityLevel;

        protected override void OnClicked()
        {
            base.OnClicked();
            if (!m_activityLevel.Equals(string.Empty))
            {
				PlayerPrefs.SetString("PlayerPrefsPreviousScreen", "Menu");
                PanelManager panelManager = FindObjectOfType<PanelManager>();

                panelManager.ChangePanel(m_activityLevel);
            }
        }
    }
}
