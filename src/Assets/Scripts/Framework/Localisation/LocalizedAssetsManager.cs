/*
 * Loads the resource table for the language saved in PlayerPrefs into a dictionary from id to
 * Resource, falling back to the default language's table when that language has none. GetResource
 * builds the dictionary on its first call if Initialize has not run yet, and returns null for an
 * id the table lacks. Calling Initialize again rebuilds the dictionary from scratch, so a changed
 * language takes effect from then on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Framework.Localisation
{
	/// <summary>
	/// Resolves the game's resource ids (sounds, images, texts and urls) for the player's language,
	/// from the table Resources/Localisation/[language] (one line a resource: id;resourceName;atlas).
	/// </summary>
	public class LocalizedAssetsManager : MonoBehaviour
	{
		public const string DEFAULT_LANGUAGE = "fr";

		/// <summary>
		/// resourceName is the resolved value for the id (LocalizedText shows it as a label's
		/// text); atlas is the third column, or empty when the line has only two.
		/// </summary>
		public class Resource
		{
			public string resourceName;
			public string atlas;

			public Resource(string resourceName, string atlas)
			{
				this.resourceName = resourceName;
				this.atlas = atlas;
			}
		}

		private Dictionary<string, Resource> m_resources;

		public bool IsInitialized()
		{
			return m_resources != null;
		}

		public void Initialize()
		{
			m_resources = new Dictionary<string, Resource>();
			string language = PlayerPrefs.GetString(PlayerPrefsConst.PLAYER_PREFS_LANGUAGE, DEFAULT_LANGUAGE);
			TextAsset table = Resources.Load<TextAsset>("Localisation/" + language);
			// A language with no table of its own, such as a saved code without a file, reads the
			// default language's table instead.
			if (table == null)
			{
				table = Resources.Load<TextAsset>("Localisation/" + DEFAULT_LANGUAGE);
			}
			// For the line "title;Bonjour\r", the \r is trimmed, giving Resource("Bonjour", "").
			// Lines starting with '#' and lines with no ';' are skipped, and a repeated id keeps
			// its last line.
			foreach (string line in table.text.Split('\n'))
			{
				string[] columns = line.TrimEnd('\r').Split(';');
				if (columns.Length >= 2 && !line.StartsWith("#"))
				{
					m_resources[columns[0]] = new Resource(columns[1], columns.Length > 2 ? columns[2] : string.Empty);
				}
			}
		}

		public Resource GetResource(string id)
		{
			// Lazy start: the first lookup pays for reading the table.
			if (!IsInitialized())
			{
				Initialize();
			}
			Resource res;
			return m_resources.TryGetValue(id, out res) ? res : null;
		}
	}
}
