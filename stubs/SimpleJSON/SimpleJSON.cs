// Stand-in for the SimpleJSON library (JSONNode only), handing on to System.Text.Json (JsonDocument / JsonElement).
using System;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	// JSONBinaryTag is not declared here: src/Assets/Plugins/SimpleJSON/JSONBinaryTag.cs holds it.
	public class JSONNode
	{
		private JsonElement m_element;
		private bool m_exists;

		private JSONNode()
		{
			m_exists = false;
		}

		private JSONNode(JsonElement element)
		{
			m_element = element;
			m_exists = true;
		}

		public static JSONNode Parse(string aJSON)
		{
			if(aJSON == null)
			{
				throw new ArgumentNullException("aJSON");
			}

			using(JsonDocument document = JsonDocument.Parse(aJSON))
			{
				return new JSONNode(document.RootElement.Clone());
			}
		}

		// A missing key (or a key asked of something that is not an object) gives an empty node:
		// Value "" and AsFloat / AsInt 0, as SimpleJSON's lazy node does.
		public virtual JSONNode this[string aKey]
		{
			get
			{
				if(m_exists == false || aKey == null || m_element.ValueKind != JsonValueKind.Object)
				{
					return new JSONNode();
				}

				// The last of duplicate keys wins, as in SimpleJSON's dictionary.
				JSONNode found = null;
				foreach(JsonProperty property in m_element.EnumerateObject())
				{
					if(property.Name == aKey)
					{
						found = new JSONNode(property.Value);
					}
				}

				if(found == null)
				{
					return new JSONNode();
				}
				return found;
			}
		}

		public virtual string Value
		{
			get
			{
				if(m_exists == false)
				{
					return string.Empty;
				}

				switch(m_element.ValueKind)
				{
					case JsonValueKind.String:
						return m_element.GetString();
					case JsonValueKind.Number:
						return m_element.GetRawText();
					case JsonValueKind.True:
						return "true";
					case JsonValueKind.False:
						return "false";
					case JsonValueKind.Null:
						return "null";
					default:
						return string.Empty;
				}
			}
		}

		public virtual float AsFloat
		{
			get
			{
				float result;
				float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
				return result;
			}
		}

		public virtual int AsInt
		{
			get
			{
				int result;
				int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
				return result;
			}
		}
	}
}
