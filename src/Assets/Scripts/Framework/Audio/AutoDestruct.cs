using UnityEngine;

namespace Selbenix.Framework.Audio
{
	/// <summary>
	/// Destroys its object once its sound has been played.
	/// </summary>
	public class AutoDestruct : MonoBehaviour
	{
		void Update()
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source == null || !source.isPlaying)
			{
				Destroy(gameObject);
			}
		}
	}
}
