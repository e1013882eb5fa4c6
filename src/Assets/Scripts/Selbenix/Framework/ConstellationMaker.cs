/*
 * Lays out between 1 and 10 copies of one image in fixed patterns, like the pips on a die. A table
 * built at construction maps each count to bottom-left positions. MakeConstellation destroys the
 * previous copies and picks the image: a fixed one in free mode, otherwise a random one different
 * from the last pick. It then places one copy per position. GetImagePosition and AnimateImage then
 * address those copies by their index in placement order.
 */
using UnityEngine;
using System.Collections.Generic;
using Selbenix.Framework;
using Selbenix.Framework.Interface.Image;

namespace Selbenix.Framework
{
	public class ConstellationMaker : MonoBehaviour
	{

		List<GameObject> m_displayed;
		/// <summary>
		/// Keys run from 1 to 10. Points sit in two columns at x 0 and 160 and rows at y 450, 300,
		/// 150 and 0. Counts 1, 3, 5, 7 and 9 add a middle point at (80, 373).
		/// </summary>
		Dictionary<int, List<Vector2>> m_constellations;

		public List<string> m_images;
		public List<string> m_imagesOn;
		public List<Vector3> m_imageScale;
		string m_chosenImage;
		Vector3 m_chosenImageScale;
		private int m_previousRand = 0;

		/// <summary>
		/// Unity creates the component, and the table is filled here, so it exists before any
		/// method is called.
		/// </summary>
		private ConstellationMaker()
		{
			m_constellations = new Dictionary<int, List<Vector2>>();
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(80, 373));
				m_constellations.Add(1, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 300));
				m_constellations.Add(2, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(80, 373));
				pos.Add(new Vector2(160, 300));
				m_constellations.Add(3, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 450));

				pos.Add(new Vector2(0, 300));
				pos.Add(new Vector2(160, 300));
				m_constellations.Add(4, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 450));
				pos.Add(new Vector2(80, 373));
				pos.Add(new Vector2(0, 300));
				pos.Add(new Vector2(160, 300));
				m_constellations.Add(5, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 450));

				pos.Add(new Vector2(0, 300));
				pos.Add(new Vector2(160, 300));

				pos.Add(new Vector2(0, 150));
				pos.Add(new Vector2(160, 150));
				m_constellations.Add(6, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 450));
				pos.Add(new Vector2(80, 373));
				pos.Add(new Vector2(0, 300));
				pos.Add(new Vector2(160, 300));

				pos.Add(new Vector2(0, 150));
				pos.Add(new Vector2(160, 150));
				m_constellations.Add(7, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 450));

				pos.Add(new Vector2(0, 300));
				pos.Add(new Vector2(160, 300));

				pos.Add(new Vector2(0, 150));
				pos.Add(new Vector2(160, 150));

				pos.Add(new Vector2(0, 0));
				pos.Add(new Vector2(160, 0));
				m_constellations.Add(8, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 450));
				pos.Add(new Vector2(80, 373));
				pos.Add(new Vector2(0, 300));
				pos.Add(new Vector2(160, 300));

				pos.Add(new Vector2(0, 150));
				pos.Add(new Vector2(160, 150));

				pos.Add(new Vector2(0, 0));
				pos.Add(new Vector2(160, 0));
				m_constellations.Add(9, pos);
			}
			{
				List<Vector2> pos = new List<Vector2>();
				pos.Add(new Vector2(0, 450));
				pos.Add(new Vector2(160, 450));
				pos.Add(new Vector2(80, 373));
				pos.Add(new Vector2(0, 300));
				pos.Add(new Vector2(160, 300));

				pos.Add(new Vector2(0, 150));
				pos.Add(new Vector2(160, 150));

				// Count 10 is nine plus a second middle point, between the two bottom rows.
				pos.Add(new Vector2(80, 77));

				pos.Add(new Vector2(0, 0));
				pos.Add(new Vector2(160, 0));
				m_constellations.Add(10, pos);
			}

			m_displayed = new List<GameObject>();
		}
		public void MakeConstellation(int nb, bool isFreeMode)
		{
			foreach (GameObject go in m_displayed)
			{
				Destroy(go);
			}

			m_displayed.Clear();

			// Zero or a negative count only clears; a count above 10 has no table entry, and the
			// dictionary lookup throws after the old images are gone.
			if (nb > 0)
			{
				// Free mode always uses this image at 90 x 90; the other modes replace it below.
				m_chosenImage = "snail";
				m_chosenImageScale = new Vector3(90, 90, 1f);

				if (!isFreeMode)
				{
					int rand;
					// Draws again while it repeats the last index. m_previousRand starts at 0, so
					// with three images the first pick is 1 or 2. With one image, the loop stops
					// after the first draw.
					do
					{
						rand = Random.Range(0, m_images.Count);
					}
					while (rand == m_previousRand && m_images.Count > 1);


					m_chosenImage = m_images[rand];
					// m_imageScale is read with the same index, so it must hold one scale per
					// entry of m_images, in the same order.
					m_chosenImageScale = m_imageScale[rand];
					m_previousRand = rand;
				}
				List<Vector2> pos = m_constellations[nb];

				foreach (Vector2 p in pos)
				{
					GameObject go = PieceUtils.PutImage(transform, new Vector2(0, 0), m_chosenImage, m_chosenImageScale);

					// With the pivot at the bottom left, each table point gives the image's
					// lower-left corner.
					go.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomLeft;
					go.transform.localPosition = new Vector3(p.x, p.y, 0f);

					m_displayed.Add(go);
				}
			}
		}
		/// <summary>
		/// Returns the centre of a placed image in the grandparent's local space, or zero if idx is
		/// past the last image.
		/// </summary>
		public Vector3 GetImagePosition(int idx)
		{
			if (idx < m_displayed.Count)
			{
				Transform trans = m_displayed[idx].transform;
				// Reparenting keeps the world position, so localPosition is read in the
				// grandparent's space; the image is then put back under this object.
				trans.parent = transform.parent.parent;
				Vector3 pos = trans.localPosition;
				// Adds half the scale to move from the bottom-left pivot to the centre; for
				// example, (100, 200) at 90 x 90 becomes (145, 245).
				pos = pos + new Vector3(trans.localScale.x / 2, trans.localScale.y / 2, 0);
				trans.parent = transform;
				return pos;
			}

			return Vector3.zero;
		}
		public void AnimateImage(int idx)
		{
			if (idx < m_displayed.Count)
			{
				GameObject go = m_displayed[idx];
				if (go != null)
				{
					LocalizedImage li = go.GetComponent<LocalizedImage>();
					// Swaps the sprite to the image name plus "-anime"; an idx past the end or a
					// destroyed entry is skipped.
					li.ChangeImage(m_chosenImage + "-anime");
				}
			}
		}
	}
}
