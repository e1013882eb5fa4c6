/*
 * Shows a localized sprite. The image ID is looked up in the LocalizedAssetsManager, whose
 * resource gives an atlas path, loaded from Resources, and a sprite name. When the atlas material
 * has no texture, one is fetched from the TextureManager by atlas name. Update retries until a
 * lookup succeeds, and ChangeImage, RefreshElement and OnEnable each reapply the image.
 */
using Selbenix.Framework.Localisation;
using UnityEngine;

namespace Selbenix.Framework.Interface.Image
{
	[RequireComponent(typeof(UISprite))]
	public class LocalizedImage : LocalizedElement
	{

		public static string NO_IMAGE="none";
		private LocalizedAssetsManager m_assetManager;
		public UISprite m_sprite;
		public string m_image;
		private bool m_isInitialized;
		private TextureManager m_texManager;

		void Start()
		{
			m_assetManager = FindObjectOfType<LocalizedAssetsManager>();
			m_isInitialized = false;
			SetImage(m_image);
		}

		/// <summary>
		/// Retries every frame until SetImage finds a resource or meets an empty ID.
		/// </summary>
		void Update()
		{
			if (!m_isInitialized)
			{
				SetImage(m_image);
			}
		}

		protected void SetImage(string image)
		{
			if (m_image.Equals(string.Empty))
			{
				m_isInitialized = true;
				return;
			}
			if (m_image.Equals(NO_IMAGE))
			{
				m_sprite.atlas = null;
			}
			else if (m_assetManager != null)
			{
				LocalizedAssetsManager.Resource res = m_assetManager.GetResource(image);

				if (res != null)
				{
					UIAtlas atlas=Resources.Load<UIAtlas>(res.atlas);
					if(m_texManager==null){
						m_texManager=FindObjectOfType<TextureManager>();
					}
					// A texture is assigned only to an atlas whose material has none, so an atlas
					// that already has one is left as it is.
					if(atlas.spriteMaterial.mainTexture==null){
						Texture2D tex=m_texManager.GetAtlasTexture(atlas.name);
						atlas.spriteMaterial.mainTexture=tex; 
					}				
					m_sprite.atlas = atlas;
					m_sprite.spriteName = res.resourceName;
					m_isInitialized=true;
				}
			} 
		
		}

		public void ChangeImage(string image)
		{
			m_image = image;
			SetImage(m_image);
		}

		public override void RefreshElement()
		{
			SetImage(m_image);
		}

		void OnEnable(){
			RefreshElement();
		}

		public string GetImageId(){
			return m_image;
		}

		void OnDestroy(){
			if(m_texManager==null){ //DUE TO THE ORDER THE OBJECTS ARE DESTROYED
				m_texManager=FindObjectOfType<TextureManager>();
			}
		}
	}
}
