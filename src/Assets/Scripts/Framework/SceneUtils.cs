/*
 * Static helpers that hide or show a UIPanel by toggling the enabled flag of each UISprite and
 * UILabel under it; the GameObjects stay active.
 */
using Selbenix.Framework.Audio;
using UnityEngine;

public class SceneUtils
{
	public static void HidePanel(UIPanel panel)
	{
		SetComponentActivity<UISprite>(panel, false);
		SetComponentActivity<UILabel>(panel, false);
	}

	public static void DisplayPanel(UIPanel panel)
	{
		SetComponentActivity<UISprite>(panel, true);
		SetComponentActivity<UILabel>(panel, true);
	}

	/// <summary>
	/// Inactive children are skipped, since no includeInactive argument is passed.
	/// </summary>
	public static void SetComponentActivity<T>(UIPanel panel, bool newState) where T : MonoBehaviour
	{
		T[] componentsInChildren = panel.GetComponentsInChildren<T>();
		foreach (T component in componentsInChildren)
		{
			component.enabled = newState;
		}
	}
}
