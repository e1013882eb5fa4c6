/*
 * Activates the portrait or the landscape element and deactivates the other, in response to
 * OrientationChecker callbacks. Null elements are skipped. Until the first callback fires, both
 * elements keep their editor state.
 */
using UnityEngine;

namespace Selbenix.Framework.Interface
{
    [RequireComponent(typeof(OrientationChecker))]
    public class OrientedPanel : MonoBehaviour
    {
        public GameObject m_portraitElement;
        public GameObject m_landscapeElement;
        private OrientationChecker m_orientationChecker;

        // Use this for initialization
        void Start()
        {
            m_orientationChecker = gameObject.GetComponent<OrientationChecker>();
            // The GameObject argument is ignored. Deactivation happens before activation in both
            // handlers.
            m_orientationChecker.m_onPortrait += (GameObject go) =>
            {
                if (m_landscapeElement != null)
                {
                    m_landscapeElement.SetActive(false);
                }
                if (m_portraitElement != null)
                {
                    m_portraitElement.SetActive(true);
                }
            };
            m_orientationChecker.m_onLandscape += (GameObject go) =>
            {
                if (m_portraitElement != null)
                {
                    m_portraitElement.SetActive(false);
                }
                if (m_landscapeElement != null)
                {
                    m_landscapeElement.SetActive(true);
                }
            };
        }
    }
}
