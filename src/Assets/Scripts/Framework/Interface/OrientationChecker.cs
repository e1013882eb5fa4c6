using System;
using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// Tells its listeners the screen's orientation at start, then each time it changes.
	/// </summary>
	public class OrientationChecker : MonoBehaviour
	{
		public Action<GameObject> m_onPortrait;
		public Action<GameObject> m_onLandscape;
		private bool m_isKnown;
		private bool m_wasPortrait;

		void Update()
		{
			bool portrait = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
			// m_isKnown forces one call on the first frame, so listeners learn the starting
			// orientation even if it never changes.
			if (!m_isKnown || portrait != m_wasPortrait)
			{
				m_isKnown = true;
				m_wasPortrait = portrait;
				Action<GameObject> listeners = portrait ? m_onPortrait : m_onLandscape;
				if (listeners != null)
				{
					listeners(gameObject);
				}
			}
		}
	}
}
