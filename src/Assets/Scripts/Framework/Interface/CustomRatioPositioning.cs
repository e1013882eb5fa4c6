/*
 * Places the object at a screen-relative local position. The x and y of m_margins are fractions of
 * the screen width and height, first divided by the ResolutionManager's multiplier when one
 * exists, and z goes through the same division without scaling.
 */
using UnityEngine;

namespace Selbenix.Framework.Interface
{
    public class CustomRatioPositioning : MonoBehaviour
    {
        public Vector3 m_margins;
        private ResolutionManager m_resManage;

        // Use this for initialization
        void Start()
        {
            m_resManage = FindObjectOfType<ResolutionManager>();
            float multi = 1;
            if (m_resManage != null)
            {
                multi = m_resManage.GetResolutionMultiplier();
            }
            Vector3 fixedMargins = m_margins / multi;
            // Example: margins (0.25, 0.1, 5), multiplier 1 and a 1024x768 screen give (256, 76,
            // 5), because the casts truncate 76.8 down to 76.
            gameObject.transform.localPosition = new Vector3((int)(fixedMargins.x * Screen.width),
                                                             (int)(fixedMargins.y * Screen.height),
                                                             (int)(fixedMargins.z));

        }

        // Update is called once per frame
        void Update()
        {
            // Recomputed every frame, so the position follows changes in screen size or
            // multiplier.
            float multi = 1;
            if (m_resManage != null)
            {
                multi = m_resManage.GetResolutionMultiplier();
            }
            Vector3 fixedMargins = m_margins / multi;
            gameObject.transform.localPosition = new Vector3((int)(fixedMargins.x * Screen.width),
                                                             (int)(fixedMargins.y * Screen.height),
                                                             (int)fixedMargins.z);
        }
    }
}
