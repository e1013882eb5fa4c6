/*
 * Routes piece ids to ReadZone callbacks. A piece dropped in the VirtualDrawerCustom is reported
 * to every zone whose rectangle holds its screen position. Every READING_FREQUENCY seconds, Update
 * refills a per-zone detection array with NO_PIECE. NotifyRead then forwards each entry that is
 * neither NO_PIECE nor INCOHERENT_READ to the zone at the same index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Framework
{
	public class InputReaderCustom : MonoBehaviour
    {
        private const float READING_FREQUENCY = .25f;
        private const int NO_PIECE = -7;
        private const int INCOHERENT_READ = -42;
        private float TOUCH_TEMPORISATION = 0.1f;

        private float m_lastReading;
        private float m_touchesStartTempo;
        protected List<Touch> m_touchesForActivity;
        private List<ReadZone> m_readZones;

        [SerializeField]
        private VirtualDrawerCustom m_virtualDrawer;

        private int[] m_detectedPieces;
        /// <summary>
        /// The list is created here rather than in Start, so InitializeInputReader works even if it
        /// is called before Start.
        /// </summary>
        private InputReaderCustom()
        {
            m_readZones = new List<ReadZone>();
        }

        // Use this for initialization
        void Start()
        {
            m_touchesForActivity = new List<Touch>();
            if (m_virtualDrawer != null)
            {
                m_virtualDrawer.gameObject.SetActive(true);
                m_virtualDrawer.AddOnPieceDropReaction(ReadVirtualDrawerPiece);
            }
        }

		public void InitializeInputReader(List<ReadZone> zones)
		{
			// This appends without checking, so passing a zone twice makes a drop inside it fire
			// its callback twice.
			m_readZones.AddRange(zones);
		}

        // Update is called once per frame
        void Update()
        {
            if (Time.fixedTime - m_lastReading > READING_FREQUENCY)
            {
                // The array is reallocated to the current zone count each tick, which keeps
                // indices aligned with m_readZones in NotifyRead.
                m_detectedPieces = new int[m_readZones.Count];
                for (int i = 0; i < m_readZones.Count; i++)
                {
                    m_detectedPieces[i] = NO_PIECE;
                }
                NotifyRead();
                m_lastReading = Time.fixedTime;
            }
        }


        public void ReadVirtualDrawerPiece(DraggablePiece piece)
        {
            for (int i = 0; i < m_readZones.Count; ++i)
            {
                ReadZone z = m_readZones[i];
                // Overlapping zones each receive the piece.
                if (z.IsInZone(piece.GetScreenPosition()))
                {
                    z.read(piece.GetId());
                }
            }
        }

        private void NotifyRead()
        {
            for (int i = 0; i < m_readZones.Count; ++i)
            {
                int detectedPiece = m_detectedPieces[i];
                if (detectedPiece != NO_PIECE
                    && detectedPiece != INCOHERENT_READ)
                {
                    m_readZones[i].read(detectedPiece);
                }
            }
        }
    }
}
