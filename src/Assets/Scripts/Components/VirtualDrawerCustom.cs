/*
 * Tracks which pieces in a fixed list are being dragged and passes each drop on to the reactions
 * callers have added. Start sizes a flag array to the list and registers take and drop callbacks
 * on every piece. OnTake and OnDrop set and clear that piece's flag. IsUsingDrag reports whether
 * any flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Selbenix.Framework {
	public class VirtualDrawerCustom : MonoBehaviour {

		public delegate void OnPieceDropDelegate(DraggablePiece piece);

		public OnPieceDropDelegate m_onPieceDrop;

		public List<DraggablePiece> m_draggablePieces;

		private bool[] m_isDraggingPieces;

		void Start () {
			m_isDraggingPieces = new bool[m_draggablePieces.Count];
			for (int i = 0; i < m_draggablePieces.Count; i++) {
				DraggablePiece draggablePiece = m_draggablePieces[i];
				draggablePiece.AddListener(new DraggablePieceListener(OnTake, OnDrop));
			}
			FindObjectOfType<UICamera>().stickyPress = true; 
		}

		public void AddOnPieceDropReaction(OnPieceDropDelegate onPieceDrop) {
			m_onPieceDrop += onPieceDrop;
		}

		public void RemoveOnPieceDropReaction(OnPieceDropDelegate reactionToRemove) {
			m_onPieceDrop -= reactionToRemove;
		}

		private void OnTake(DraggablePiece piece) {
			// Pieces are matched by GetId, so entries sharing an id all map to the first one's
			// flag.
			int index = m_draggablePieces.FindIndex(dp => piece.GetId() == dp.GetId());
			m_isDraggingPieces[index] = true;
		}

		private void OnDrop(DraggablePiece piece) {
			int index = m_draggablePieces.FindIndex(dp => piece.GetId() == dp.GetId());
			m_isDraggingPieces[index] = false;

			// Guards the case where no reaction was ever added, since invoking a null delegate
			// throws.
			if (m_onPieceDrop != null) m_onPieceDrop(piece);
		}

		public bool IsUsingDrag() {
			for (int i = 0; i < m_draggablePieces.Count; i++) {
				if (m_isDraggingPieces[i]) {
					return true;
				}
			}
			return false;
		}
	}
}
