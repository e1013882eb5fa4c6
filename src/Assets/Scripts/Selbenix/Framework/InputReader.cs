/*
 * Every quarter second of fixed time, decides which value each registered ReadZone receives.
 * Pieces found by the PieceDetector are placed by the centre of their three points. A zone that
 * holds one piece gets its id, while a zone with two or more gets an incoherent marker and is
 * skipped. Zones with no piece then get the number of touches inside them. Touches only count once
 * the finger count has stayed the same for 0.1 s, and they are ignored while the virtual drawer is
 * dragging. A piece dropped from the virtual drawer bypasses the timer and is read at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Selbenix.Framework
{
	public class InputReader : MonoBehaviour {
		
		
		private const float READING_FREQUENCY = 0.25f;
		/// <summary>
		/// Both markers are negative, so they cannot be confused with touch counts, which start at
		/// 0.
		/// </summary>
		private const int NO_PIECE = -7;
		private const int INCOHERENT_READ = -42;

		private float m_lastReading;
		private float m_touchesStartTempo;
		private float TOUCH_TEMPORISATION = 0.1f;
		
		[SerializeField] bool m_haveToReadTouches = true;
		[SerializeField] bool m_haveToReadPieces = true;
		[SerializeField] bool m_virtualDrawerIsEnabled = true;
		
		private List<Touch> m_touches;
        protected List<Touch> m_touchesForActivity;
		
		private List<ReadZone> m_readZones; 
		/// <summary>
		/// A multicast delegate: a touch counts only if every added function returns true for its x
		/// and y.
		/// </summary>
		private System.Func<float,float,bool> m_touchRestriction;
		
		[SerializeField] private PieceDetector m_pieceDetector;
		[SerializeField] private VirtualDrawer m_virtualDrawer;
		private int[] m_detectedPieces;
		
		
		private InputReader()
		{
			m_readZones = new List<ReadZone>();
		}
		
		void Start () 
		{
			m_touches = new List<Touch>();
            m_touchesForActivity = new List<Touch>();


            if (m_haveToReadPieces)
			m_pieceDetector.enabled = true;
			else
			m_pieceDetector.enabled = false;
			
			if (m_virtualDrawerIsEnabled && m_virtualDrawer != null)
			{
				m_virtualDrawer.AddOnPieceDropReaction(new VirtualDrawer.OnPieceDropDelegate(ReadVirtualDrawerPiece));
			}
        }
		
		/// <summary>
		/// Appends, so calling this twice with the same list registers each zone twice.
		/// </summary>
		public void InitializeInputReader(List<ReadZone> zones)
		{
			m_readZones.AddRange(zones);
		}
		
		public void SetTouchRestriction(System.Func<float,float,bool> exclude)
		{
			m_touchRestriction += exclude;
		}
		
		public void RemoveTouchRestriction(System.Func<float,float,bool> noMoreExcluded)
		{
			m_touchRestriction -= noMoreExcluded;
		}
		
		void Update()
		{
			if (CanReadTouches())
			{
				UpdateGoodTouches();
			}
			// Time.fixedTime moves in fixed steps, and m_lastReading starts at 0, so the first
			// reading happens once fixed time passes 0.25 s.
			if (Time.fixedTime - m_lastReading > READING_FREQUENCY)
			{
				// A fresh array is made on each reading, with every zone starting at NO_PIECE.
				m_detectedPieces = new int[m_readZones.Count];
				for (int i = 0; i < m_readZones.Count; i++)
				m_detectedPieces[i] = NO_PIECE;

				if (CanReadPieces())
				{
					ReadPieces();
				}

				// Touches run after pieces so that they only fill zones still at NO_PIECE; a piece
				// always wins its zone.
				if (CanReadTouches())
				{
					ReadTouches();
				}
				
				NotifyRead();
				
				m_lastReading = Time.fixedTime;
			}
		}
		
		bool CanReadPieces()
		{
			return m_haveToReadPieces;
		}
		
		bool CanReadTouches()
		{
			if (m_virtualDrawer != null)
				return ! m_virtualDrawer.IsUsingDrag() && m_haveToReadTouches;
			return m_haveToReadTouches;
		}
		
		void ReadPieces()
		{
			List<Piece> list = PieceUtils.RotatePiece(m_pieceDetector.GetFoundPieces());
			foreach (Piece pc in list)
			{
				// The piece's position is the average of its three points' world positions, taken
				// as 2D.
				Vector2 pos = (Vector2) (pc.ptA.t.position + pc.ptB.t.position + pc.ptC.t.position) / 3;

				for (int i = 0; i < m_readZones.Count; i++)
				{
					ReadZone zone = m_readZones[i];
					if( zone.IsInZone(pos) )
					{
						// The first piece in a zone sets its id; any further piece marks the zone
						// incoherent, and it stays that way for this reading.
						if (m_detectedPieces[i] == NO_PIECE)
							m_detectedPieces[i] = pc.id;
						else
							m_detectedPieces[i] = INCOHERENT_READ;
					}
				}

			}
		}
		
		void ReadTouches()
		{
			int[] tmpNumberFrameWithMinTouches = new int[m_readZones.Count];
			
			
			for (int i = 0; i < m_readZones.Count; i++)
			tmpNumberFrameWithMinTouches[i] = 0;
			
			foreach (Touch touch in m_touchesForActivity)
			{
				if (m_touchRestriction != null)
				{
					bool allowed = true;
					// Each function in the invocation list is called on its own, because calling a
					// multicast Func directly returns only the last result.
					foreach (System.Func<float,float,bool> restriction in m_touchRestriction.GetInvocationList())
						allowed = allowed && restriction(touch.position.x, touch.position.y);
					if ( allowed )
					{
						for (int i = 0; i < m_readZones.Count; i++)
						{
							ReadZone zone = m_readZones[i];
							if( zone.IsInZone(touch.position) )
                            {
                                tmpNumberFrameWithMinTouches[i] ++;
                            }
						}
					}
				}
				else
				{
					for (int i = 0; i < m_readZones.Count; i++)
					{
						ReadZone zone = m_readZones[i];
						if( zone.IsInZone(touch.position) )
                        {
                            tmpNumberFrameWithMinTouches[i] ++;
                        }
					}
				}
			}
			
			// Count touches only in no-detect part
			for (int i = 0; i < m_readZones.Count; i++)
            {
                // For example, a zone with no piece and two fingers gets 2. A zone with no piece
                // and no finger gets 0, and it is still notified with that 0.
                if (m_detectedPieces[i] == NO_PIECE)
                {
                    m_detectedPieces[i] = tmpNumberFrameWithMinTouches[i];
                }
            }
		}
		
		/// <summary>
		/// Registered with the virtual drawer in Start; every zone that contains the piece's screen
		/// position reads its id immediately, outside the quarter-second cycle.
		/// </summary>
		public void ReadVirtualDrawerPiece(DraggablePiece piece)
		{
			for (int i = 0; i < m_readZones.Count; i++)
			{
				ReadZone zone = m_readZones[i];
				if( zone.IsInZone(piece.GetScreenPosition()) )
					zone.read(piece.GetId());
			}
		}
		
		private void NotifyRead()
		{
			for (int i = 0; i < m_readZones.Count; i++)
			{
				int detectedPiece = m_detectedPieces[i];
				// Zones left at NO_PIECE, which happens when neither pieces nor touches were read,
				// and incoherent zones are not notified at all.
				if (detectedPiece != NO_PIECE && detectedPiece != INCOHERENT_READ)
				m_readZones[i].read(detectedPiece);
			}
		}
		
		private void UpdateGoodTouches()
		{
			// A change in finger count restarts the stability timer.
			if (Input.touchCount != m_touches.Count)
			{
				m_touchesStartTempo = Time.fixedTime;
			}

			m_touches.Clear();
			m_touches.AddRange(Input.touches);
			
			// If a second finger lands at 1.00 s, the list used for counting keeps the old touches
			// until fixed time passes 1.10 s; an empty screen clears the list at once.
			if ((Time.fixedTime - m_touchesStartTempo) > TOUCH_TEMPORISATION || m_touches.Count == 0)
			{
				m_touchesForActivity.Clear();
				m_touchesForActivity.AddRange(m_touches);
			}
        }
	}
}
