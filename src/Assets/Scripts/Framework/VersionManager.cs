using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// Tells the edition of the game (full or lite) and whether its content is unlocked:
	/// the full edition, or a purchase that the store recorded.
	/// </summary>
	public class VersionManager : MonoBehaviour
	{
		public bool m_isFullVersion;

		public bool IsFull()
		{
			return m_isFullVersion;
		}

		public bool IsUnlocked()
		{
			// The full edition is always unlocked. The lite edition needs the saved in-app status
			// to be 1, and it defaults to 0.
			return IsFull() || PlayerPrefs.GetInt(PlayerPrefsConst.PLAYER_PREFS_INAPP_STATUS, 0) == 1;
		}
	}
}
