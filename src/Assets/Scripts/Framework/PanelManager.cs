using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// Shows one panel (screen) of the scene at a time. The first one is PreMenu, or Menu once the game is unlocked.
	/// </summary>
	public class PanelManager : MonoBehaviour
	{
		public GameObject[] m_panels;

		void Start()
		{
			VersionManager version = FindObjectOfType<VersionManager>();
			// With no VersionManager in the scene the game counts as locked and opens on PreMenu.
			ChangePanel(version != null && version.IsUnlocked() ? "Menu" : "PreMenu");
		}

		public void ChangePanel(string panelName)
		{
			// Names are compared exactly. Every panel with a matching name is shown, and an
			// unknown name leaves all panels hidden.
			foreach (GameObject panel in m_panels)
			{
				if (!panel.name.Equals(panelName))
				{
					panel.SetActive(false);
				}
			}
			foreach (GameObject panel in m_panels)
			{
				if (panel.name.Equals(panelName))
				{
					panel.SetActive(true);
					SceneUtils.DisplayPanel(panel.GetComponent<UIPanel>());
				}
			}
		}
	}
}
