/*
 * Creates "Image" prefab instances at screen touch points under a given parent, and builds a new
 * piece list where pieces whose angle falls between 90 and 270 degrees are replaced by copies with
 * ids 6 and 9 swapped.
 */
using Selbenix.Framework.Interface.Image;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.Framework
{
	public class PieceUtils
	{
		public static List<GameObject> DisplayImageOnTouch(List<Touch> touches, Transform parent, string imageId, Vector3 scale)
		{
			List<GameObject> ret = new List<GameObject>();
			foreach (Touch t in touches)
			{
				ret.Add(PutImage(parent, t.position, imageId, scale));
			}
			return ret;
		}

		public static GameObject PutImage(Transform parent, Vector2 pos, string imageId, Vector3 scale)
		{
			Camera camera = GameObject.FindObjectOfType<Camera>();
			// The touch position becomes a Vector3 with z of 0 before conversion to world space.
			Vector3 worldPosition = camera.ScreenToWorldPoint(pos);
			GameObject image = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Image"), worldPosition, Quaternion.identity);
			image.GetComponent<LocalizedImage>().ChangeImage(imageId);
			image.transform.parent = parent;
			// Reparenting keeps the world position, so x and y stay at the touch point while z is
			// forced to -2 in the parent's space.
			image.transform.localPosition = new Vector3(image.transform.localPosition.x, image.transform.localPosition.y,-2);
			image.transform.localScale = scale;
			return image;
		}

		public static List<Piece> RotatePiece(List<Piece> pieces)
		{
			List<Piece> ret = new List<Piece>();

			foreach(Piece p in pieces)
			{
				Piece pRot = null;
				// Alpha is truncated toward zero, then negatives get 360 added: -100.7 gives -100,
				// then 260, which falls in the swap range.
				int alphaInt = (int)p.alpha < 0 ? (int)p.alpha + 360 : (int)p.alpha;
				if(alphaInt > 90 && alphaInt < 270)
				{
					pRot = Rotate180(p);
				}else
				{
					pRot = p;
				}

				if(pRot != null)
				{
					ret.Add(pRot);
				}
			}

			return ret;
		}

		/**
		 * As changing the rotation from 0 to 180 degree does not change the tangram hash
		 * we have to fix it
		 */
		private static Piece Rotate180(Piece pOrig)
		{
			Piece p = new Piece();
			p.id = pOrig.id;
			p.alpha = pOrig.alpha;
			p.beta = pOrig.beta;
			p.dBase = pOrig.dBase;
			p.invers = pOrig.invers;
			p.ptA = pOrig.ptA;
			p.ptB = pOrig.ptB;
			p.ptC = pOrig.ptC;
			p.rho = pOrig.rho;
			p.theta = pOrig.theta;

			// Only ids 6 and 9 change; alpha and all other fields are copied as they are.
			if (pOrig.id == 6 || pOrig.id == 9)
			{
				p.id = pOrig.id == 6 ? 9 : 6;
			}
			return p;
		}
	}
}
