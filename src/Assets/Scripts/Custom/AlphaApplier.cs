using UnityEngine;

/// <summary>
/// While enabled, gives the widgets under its object the alpha of its own widget (the ball areas blink with it).
/// </summary>
public class AlphaApplier : MonoBehaviour
{
	void LateUpdate()
	{
		UIWidget widget = GetComponent<UIWidget>();
		foreach (UIWidget child in GetComponentsInChildren<UIWidget>())
		{
			if (child != widget)
			{
				child.alpha = widget.alpha;
			}
		}
	}
}
