/*
 * Makes a UI object draggable, then snaps it back to its starting local position when it is
 * released. A press notifies every registered DraggablePieceListener of the take. On release, the
 * piece records its screen position, notifies listeners of the drop, returns home, and passes the
 * world position where it was released to onDropCustom. DraggablePieceListener wraps two optional
 * delegates, so callers can react to either event.
 */
using UnityEngine;
using System.Collections.Generic;
using Selbenix.Framework.Interface;

namespace Selbenix.Framework
{
	[RequireComponent (typeof (BoxCollider))]
	public class DraggablePiece : MonoBehaviour
	{

        private Vector3 m_releasePoint;
		/// <summary>
		/// The position a release returns to; Start sets it from the scene, and
		/// updateInitialLocalPosition can move it later.
		/// </summary>
		private Vector3 m_initialPosition = new Vector3(0,0,0);
		[SerializeField]
		private int pieceId;
		private bool m_scriptEnabled = true;
		private List<DraggablePieceListener> m_listeners;
		private float m_resolutionMultiplier = 1f;
		bool m_isOnlyOneTouch = true;

		/// <summary>
		/// Receives the world position at release, captured before the piece snaps back.
		/// </summary>
		public System.Action<Vector3> onDropCustom;
        public System.Action onDragCustom;
		/**
		 * *** Exemple d'utilisation :
		 * 
		 * DraggablePieceListener listener = new DraggablePieceListener(
		 * 				delegate(DraggablePiece piece) {
		 *					Debug.Log("TOUCHED "+piece.GetId());
		 *				}, 
		 *				delegate(DraggablePiece piece) {
		 *					Debug.Log("DROPPED "+piece.GetId());
		 *				});
		 * 
		 * monDraggablePiece.AddListener(listener);
		 * 
		 */
		private DraggablePiece()
		{
			m_listeners = new List<DraggablePieceListener>();
		}

		void Start()
		{
			m_initialPosition = transform.localPosition;
			// Assumes a ResolutionManager exists in the scene; it is looked up once here and again
			// on every drag.
			m_resolutionMultiplier = ((ResolutionManager)FindObjectOfType(typeof(ResolutionManager))).GetResolutionMultiplier();
		}

		public void AddListener(DraggablePieceListener listener)
		{
			if (listener != null)
				m_listeners.Add(listener);
		}

		public int GetId(){
			return pieceId;
		}
		
		public Vector2 GetScreenPosition(){
			// Adds half the piece's height, scaled to the screen, to the release point; for
			// example, release (300, 200), height 80 and multiplier 1.5 give (300, 260). It only
			// means something after the first release.
			Vector2 v = (Vector2) (m_releasePoint + new Vector3(0f, transform.localScale.y/2*m_resolutionMultiplier, 0f));
			return v;
		}

		void OnDrag(Vector2 delta)
        {
			if (!m_scriptEnabled)
				return;
			
			if (onDragCustom != null)
            {
                onDragCustom();
            }
				
			// Drag deltas are divided by the multiplier; for example, delta (10, 4) with
			// multiplier 2 moves the piece by (5, 2).
			transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f) / ((ResolutionManager)FindObjectOfType(typeof(ResolutionManager))).GetResolutionMultiplier();
		}

		void Update()
		{
		}
		void OnPress(bool pressed)
		{
			if (!m_scriptEnabled)
				return;
			if (pressed)
			{
				InformListenerOnTake();
			}
			else
			{
				Camera cam = (Camera)FindObjectOfType (typeof(Camera));
				// Uses whichever Camera FindObjectOfType returns to turn the world position into
				// screen coordinates.
				m_releasePoint = cam.WorldToScreenPoint(transform.position);


				// Listeners are told before the snap back, so GetScreenPosition still reflects the
				// point where the piece was dropped.
				InformListenerOnDrop();

				Vector3 backUpV = transform.position;
				transform.localPosition = m_initialPosition;

				if (onDropCustom != null)
				{
					onDropCustom(backUpV);
				}

			}
		}

		void InformListenerOnTake()
		{
			foreach (DraggablePieceListener listener in m_listeners)
			{
				listener.NotifyTake(this);
			}
		}
		void InformListenerOnDrop()
		{
			foreach (DraggablePieceListener listener in m_listeners)
			{
				listener.NotifyDrop(this);
			}
		}

		/// <summary>
		/// While disabled, presses and drags are ignored entirely, including hooks and listeners.
		/// </summary>
		public bool isScriptEnabled() { return m_scriptEnabled; }
		public void setScriptEnabled(bool b) { m_scriptEnabled = b; }
		public void updateInitialLocalPosition(Vector3 vect) { m_initialPosition = vect; }
	}

	/// <summary>
	/// Holds the take and drop callbacks for one subscriber; either one may be null and is then
	/// skipped.
	/// </summary>
	public class DraggablePieceListener
	{
		/*
		 * 
		 * Use this class to listen to DraggablePiece events and implement custom behaviours
		 * 
		 * ***BASIC USE***
		 * 
		 * DraggablePieceListener listener = new DraggablePieceListener(
		 * 		delegate(DraggablePiece piece) {
		 * 			textView.text = "Drag ! Id = "+piece.GetId();
		 * 		},
		 * 		delegate(DraggablePiece piece) {
		 * 			textView.text = "Drop ! Id = "+piece.GetId();
		 * 		}
		 * );
		 * draggablePiece.AddListener(listener);
		 * 
		 */
		public delegate void NotifyTakeDelegate(DraggablePiece piece);
		public delegate void NotifyDropDelegate(DraggablePiece piece);
		private NotifyTakeDelegate m_onNotifyTake;
		private NotifyDropDelegate m_onNotifyDrop;

		public DraggablePieceListener(NotifyTakeDelegate onNotifyTake, NotifyDropDelegate onNotifyDrop)
		{
			m_onNotifyTake = onNotifyTake;
			m_onNotifyDrop = onNotifyDrop;
		}

		public void NotifyTake(DraggablePiece piece)
		{
			if (m_onNotifyTake != null)
				m_onNotifyTake(piece);
		}
		public void NotifyDrop(DraggablePiece piece)
		{
			if (m_onNotifyDrop != null)
				m_onNotifyDrop(piece);
		}
	}
}
