using UnityEngine;
using System.Collections.Generic;
using Selbenix.Framework;
using Selbenix.Framework.Interface.Button;

/// <summary>
/// The UnlockApplication screen: a roll of the devices of the device table; the one it settles on
/// gives its pixel ratios to the piece detection. The return button goes back to PreMenu.
/// </summary>
public class UnlockApplicationManager : MonoBehaviour
{
	public RollUnlockPanel m_roll;
	public SimpleButton m_returnButton;

	// Before the roll's Start, which places the labels that Init makes.
	void Awake()
	{
		GameController2 controller = FindObjectOfType<GameController2>();
		m_roll.onChangeIndex = delegate(KeyValuePair<string,pxRatio> device) {
			controller.tryToUnlock(device.Value.px_x, device.Value.px_y);
		};
		m_roll.Init(controller.getDictionaryDeviceOnLocal());
		m_returnButton.onClicked = delegate(SimpleButton button) {
			FindObjectOfType<PanelManager>().ChangePanel("PreMenu");
		};
	}
}
