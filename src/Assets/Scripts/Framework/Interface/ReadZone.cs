/*
 * A screen rectangle paired with a callback. InputReaderCustom tests points with IsInZone and
 * passes matching piece ids to read, which calls the callback when one is set.
 */
using UnityEngine;
using System;

namespace Selbenix.Framework
{
    public class ReadZone
    {
        private UnityEngine.Rect m_rect;

        private Action<int> m_onReadAction;

        public ReadZone(Rect rect, Action<int> onReadAction)
        {
            m_rect = rect;
            m_onReadAction = onReadAction;
        }

        public void read(int pieceId)
        {
            if (m_onReadAction != null)
            {
                m_onReadAction(pieceId);
            }
        }

        public bool IsInZone(int x, int y)
        {
            // Unity's Rect.Contains includes the min edges and excludes the max edges. For
            // example, Rect(0,0,100,50) contains (0,0) but not (100,10).
            return m_rect.Contains(new Vector2(x, y));
        }

        public bool IsInZone(Vector2 point)
        {
            return m_rect.Contains(point);
        }

        public void updateRect(Rect rect)
        {
            m_rect = rect;
        }

        public Rect GetRect()
        {
            return m_rect;
        }
    }
}
