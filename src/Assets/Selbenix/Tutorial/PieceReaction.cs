/*
 * Pairs piece ids with callbacks that run on detection, and builds a default set for ids 0 to 9.
 * Each default callback plays a sound and shows an image for its id at the centre of the detected
 * piece. AddImage keeps one image at a time in DummyActivity.s_image.
 */
using Selbenix.Framework.Audio;
using Selbenix.Framework.Interface.Image;
using System;
using UnityEngine;

namespace Selbenix.Framework
{
	public class PieceReaction
	{
		private int m_pieceId;
		private Action<Piece, LocalizedAudioResource> m_actionOnDetect;

		public PieceReaction(int pieceId, Action<Piece, LocalizedAudioResource> action)
		{
			m_pieceId = pieceId;
			m_actionOnDetect = action;
		}

		public int GetId()
		{
			return m_pieceId;
		}

		public void OnDetect(Piece p, LocalizedAudioResource localizedAudio)
		{
			m_actionOnDetect(p, localizedAudio);
		}


		public static PieceReaction[] getPieceReactions()
		{
			PieceReaction[] tab = new PieceReaction[10];
			for(int i = 0; i < 10; i++)
			{
				// A for-loop variable is shared by all iterations, so each lambda captures its own
				// copy. Without it, every reaction would see 10.
				int index = i;
				tab[i] = new PieceReaction(i, (Piece piece, LocalizedAudioResource localizedSound) => {
					int id = index;
					localizedSound.SetResourceName(id+"");
					SoundPlayer.PlaySound(localizedSound.GetClip());
					// Average of the three points' positions, which AddImage then treats as a
					// screen position.
					Vector2 middle = (piece.ptA.t.position
						+ piece.ptB.t.position + piece.ptC.t.position) / 3;
					//Display the component id in the middle
					AddImage(middle, new Vector3(80, 80, 1), (id +"") +"-image");
				});

			}
			return tab;
		}

		public static void AddImage(Vector2 midle, Vector3 scale, string image)
		{
			Camera camera = GameObject.FindObjectOfType<Camera>();
			Vector3 pos = camera.ScreenToWorldPoint(new Vector3(midle.x, midle.y, 0));

			if(DummyActivity.s_image != null)
			{
				// Unity defers Destroy until the end of the frame, but the field is overwritten at
				// once, so only the new image is tracked.
				UnityEngine.Object.Destroy(DummyActivity.s_image);
			}
			DummyActivity.s_image = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Image"));

			DummyActivity.s_image.GetComponent<LocalizedImage>().ChangeImage(image);
			DummyActivity.s_image.transform.parent = camera.transform;
			DummyActivity.s_image.transform.position = new Vector3(pos.x, pos.y, 0);
			DummyActivity.s_image.transform.localScale = scale;
		}
	}
}
