using Selbenix.Framework.Localisation;
using UnityEngine;

namespace Selbenix.Framework.Interface.Text
{
	/// <summary>
	/// Shows the text of a resource id on its label; an empty id clears it.
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class LocalizedText : LocalizedElement
	{
		private string m_resourceName = string.Empty;

		public void SetResourceName(string resourceName)
		{
			m_resourceName = resourceName;
			RefreshElement();
		}

		public string GetText()
		{
			return GetComponent<UILabel>().text;
		}

		public override void RefreshElement()
		{
			LocalizedAssetsManager manager = FindObjectOfType<LocalizedAssetsManager>();
			LocalizedAssetsManager.Resource res = null;
			if (manager != null && !m_resourceName.Equals(string.Empty))
			{
				res = manager.GetResource(m_resourceName);
			}
			GetComponent<UILabel>().text = res != null ? res.resourceName.Replace(@"\n", "\n") : string.Empty;
		}
	}
}
