using Selbenix.Framework.Interface.Button;
using System;
using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// The parental gate: its panel shows a code that an adult must dial on its rolls. The right code
	/// hides the panel and calls the unlock action; a wrong one resets the rolls; return hides it and calls the return action.
	/// </summary>
	public class LockPanelManager : MonoBehaviour
	{
		public GameObject m_lockPanel;
		public Roll[] m_rolls;
		public UILabel m_codeLabel;
		public SimpleButton m_validateButton;
		public SimpleButton m_returnButton;
		private string m_code = string.Empty;
		private Action m_onUnlocked;
		private Action m_onReturn;

		void Start()
		{
			m_validateButton.onClicked = delegate(SimpleButton button)
			{
				Validate();
			};
			m_returnButton.onClicked = delegate(SimpleButton button)
			{
				m_lockPanel.SetActive(false);
				if (m_onReturn != null)
				{
					m_onReturn();
				}
			};
		}

		// a gate that belongs to a screen goes with it when the screen is left
		void OnDisable()
		{
			m_lockPanel.SetActive(false);
		}

		public void PutLock(Action onUnlocked, Action onReturn)
		{
			m_onUnlocked = onUnlocked;
			m_onReturn = onReturn;
			m_code = string.Empty;
			foreach (Roll roll in m_rolls)
			{
				// never the choice the roll rests on: every roll has to be turned
				m_code += roll.m_choices[(roll.m_startIndex + UnityEngine.Random.Range(1, roll.m_choices.Length)) % roll.m_choices.Length];
			}
			m_codeLabel.text = m_code;
			m_lockPanel.SetActive(true);
			ResetRolls();
		}

		private void Validate()
		{
			string dialed = string.Empty;
			foreach (Roll roll in m_rolls)
			{
				dialed += roll.GetCurrentChoice();
			}
			if (dialed.Equals(m_code))
			{
				m_lockPanel.SetActive(false);
				if (m_onUnlocked != null)
				{
					m_onUnlocked();
				}
			}
			else
			{
				ResetRolls();
			}
		}

		private void ResetRolls()
		{
			foreach (Roll roll in m_rolls)
			{
				roll.ResetRoll();
			}
		}
	}
}
