using UnityEngine;

namespace Selbenix.Framework.Localisation
{
	/// <summary>
	/// Gives an atlas its texture when its material has none (atlases' textures are kept apart, under Resources/Atlases/Textures).
	/// </summary>
	public class TextureManager : MonoBehaviour
	{
		public Texture2D GetAtlasTexture(string atlasName)
		{
			return Resources.Load<Texture2D>("Atlases/Textures/" + atlasName);
		}
	}
}
