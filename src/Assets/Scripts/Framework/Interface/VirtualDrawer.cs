/*
 * Tracks which pieces in a fixed list are being dragged. Start registers take and drop listeners
 * on each piece, and a parallel bool array records drag state by list index. On drop, the
 * registered reactions receive the piece, and IsUsingDrag reports whether any piece is still held.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Framework
{
    public class VirtualDrawer : MonoBehaviour
    {
        public delegate void OnPieceDropDelegate(DraggablePiece piece);
        public OnPieceDropDelegate m_onPieceDrop;
        public List<DraggablePiece> m_draggablePieces;
        /// <summary>
        /// Parallel to m_draggablePieces: index i tells whether piece i is being dragged.
        /// </summary>
        private bool[] m_isDraggingPieces;
        // Use this for initialization
        void Start()
        {
            if (!PlusOuMoinsSettings.IsVirtualDrawerActive())
            {
                gameObject.SetActive(false);
            }
            m_isDraggingPieces = new bool[m_draggablePieces.Count];
            for (int i = 0; i < m_draggablePieces.Count; ++i)
            {
                DraggablePiece piece = m_draggablePieces[i];
                piece.AddListener(new DraggablePieceListener(OnTake, OnDrop));
            }
            FindObjectOfType<UICamera>().stickyPress = true;
        }

        public void AddOnPieceDropReaction(OnPieceDropDelegate onPieceDrop)
        {
            m_onPieceDrop += onPieceDrop;
        }

        public void RemoveOnPieceDropReaction(OnPieceDropDelegate reactionToRemove)
        {
            m_onPieceDrop -= reactionToRemove;
        }

        private void OnTake(DraggablePiece piece)
        {
            // Pieces are matched by GetId rather than by reference, so the first list entry with
            // that ID is the one marked.
            int index = m_draggablePieces.FindIndex(
                (DraggablePiece dp) =>
                {
                    return piece.GetId() == dp.GetId();
                }
            );
            m_isDraggingPieces[index] = true;
        }

        private void OnDrop(DraggablePiece piece)
        {
            int index = m_draggablePieces.FindIndex(
                (DraggablePiece dp) =>
                {
                    return piece.GetId() == dp.GetId();
                }
            );
            m_isDraggingPieces[index] = false;
            // Reactions run after the piece's flag is cleared, so IsUsingDrag called from a
            // reaction no longer counts this piece.
            if (m_onPieceDrop != null)
            {
                m_onPieceDrop(piece);
            }
        }

        public bool IsUsingDrag()
        {
            for (int i = 0; i < m_draggablePieces.Count; ++i)
            {
                if (m_isDraggingPieces[i])
                {
                    return true;
                }
            }
            return false;
        }
    }
}
