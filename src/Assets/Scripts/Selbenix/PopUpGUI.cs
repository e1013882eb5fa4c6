using System;
using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// The game's pop-up: a window in the middle of the screen with a message and an OK button.
	/// </summary>
	public class PopUpGUI
	{
		public static Rect CreatePopUp()
		{
			float width = Screen.width * 0.5f;
			float height = Screen.height * 0.4f;
			return new Rect((Screen.width - width) / 2f, (Screen.height - height) / 2f, width, height);
		}

		public static void ActionPopUp(string text, Action onOk)
		{
			Rect window = CreatePopUp();
			GUI.Label(new Rect(window.width * 0.1f, window.height * 0.1f, window.width * 0.8f, window.height * 0.5f), text);
			if (GUI.Button(new Rect(window.width * 0.35f, window.height * 0.7f, window.width * 0.3f, window.height * 0.2f), "OK"))
			{
				if (onOk != null)
				{
					onOk();
				}
			}
		}
	}
}
