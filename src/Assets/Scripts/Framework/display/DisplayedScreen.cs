/*
 * Displays the attached UIPanel on the first Update after each enable, hides it on disable, and
 * forwards frames and pause or resume to overridable hooks.
 */
using UnityEngine;

namespace Selbenix.Framework
{
	[RequireComponent(typeof(UIPanel))]
	public class DisplayedScreen : MonoBehaviour
	{
		private bool m_initialized = false;

		private void Update()
		{
			if(!m_initialized)
			{
				// Reset by OnEnable, so display runs once per enable.
				m_initialized = true;

				SceneUtils.DisplayPanel(gameObject.GetComponent<UIPanel>());
			}

			_update();
		}

		protected virtual void _update() {}

		private void OnEnable ()
		{
			m_initialized = false;
		}

		private void OnDisable ()
		{
			SceneUtils.HidePanel(gameObject.GetComponent<UIPanel>());
		}

		protected virtual void ReturnFromPause() {}

		protected virtual void Pause() {}

		private void OnApplicationPause(bool pauseStatus)
		{
			// False means the application resumed.
			if( !pauseStatus )
			{
				Analytics.sendEvent("application", "lancement", "application_reveil", -1);

				ReturnFromPause();
			}
			else
			{
				Pause();
			}
		}
	}
}
