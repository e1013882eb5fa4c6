using UnityEngine;

namespace Selbenix.Framework.Localisation
{
	/// <summary>
	/// A component whose content depends on the language: RefreshElement reloads it.
	/// </summary>
	public abstract class LocalizedElement : MonoBehaviour
	{
		public abstract void RefreshElement();
	}
}
