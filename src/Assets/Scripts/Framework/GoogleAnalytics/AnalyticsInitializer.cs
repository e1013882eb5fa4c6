/*
 * Keeps one analytics initializer alive across scene loads. Its Start sets the scene's Analytics
 * component to the full or lite tracking ID, chosen by the VersionManager, and then enables and
 * initializes it. AnalyticsConst holds the category, action, label and screen strings for
 * analytics calls.
 */
using UnityEngine;
using Selbenix.Framework;

namespace Selbenix.Framework.GoogleAnalytics
{
    /// <summary>
    /// String constants grouped by prefix into categories, actions, labels and screen names.
    /// </summary>
    public class AnalyticsConst
    {
        public const string ANALYTICS_CATEGORY_INTERACTION = "interaction";
        public const string ANALYTICS_CATEGORY_APPLICATION = "application";
        public const string ANALYTICS_ACTION_BUTTON_PRESSED = "click";
        public const string ANALYTICS_ACTION_START = "lancement";
        public const string ANALYTICS_LABEL_APPLICATION_LAUNCH = "application_lancement";
        public const string ANALYTICS_LABEL_APPLICATION_AWAKE = "application_reveil";
        public const string ANALYTICS_LABEL_PARENTS_CORNER_ACCESS = "accueil_coinparents_acces";

        public const string ANALYTICS_SCREEN_PREMENU = "preaccueil";
        public const string ANALYTICS_SCREEN_MENU = "accueil";
        public const string ANALYTICS_SCREEN_PARENTS_CORNER = "coinparents";
        public const string ANALYTICS_SCREEN_FULL_PRESENTATION = "presfull";
        public const string ANALYTICS_SCREEN_UNLOCK = "unlock";
    }

    public class AnalyticsInitializer : MonoBehaviour
    {
        private VersionManager m_versionManager;

        private Analytics m_analytics;
        /// <summary>
        /// These are set in the Inspector, and Start copies just one of them into
        /// Analytics.trackingID, depending on VersionManager.IsFull().
        /// </summary>
        public string m_fullVersionAnalyticsID;
        public string m_liteVersionAnalyticsID;

        // Use this for initialization
        void Start()
        {
            //Do not destroy on load
            AnalyticsInitializer[] analyticsInit = FindObjectsOfType<AnalyticsInitializer>();
            bool destroyMe = false;
            // Finding any other instance means one already survives scene loads, so this copy
            // destroys itself and returns before touching Analytics.
            foreach (AnalyticsInitializer c in analyticsInit)
            {
                if (c != this)
                {
                    destroyMe = true;
                }
            }
            if (destroyMe)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                // Later scenes keep this instance, and their own copies remove themselves through
                // the check above.
                DontDestroyOnLoad(gameObject);
            }

            m_versionManager = FindObjectOfType<VersionManager>();

            m_analytics = FindObjectOfType<Analytics>();
            if (m_versionManager.IsFull())
            {
                m_analytics.trackingID = m_fullVersionAnalyticsID;
            }
            else
            {
                m_analytics.trackingID = m_liteVersionAnalyticsID;
            }
            // The tracking ID is assigned before the component is enabled and Initialize runs, so
            // initialization uses the edition-specific ID.
            m_analytics.enabled = true;
            m_analytics.Initialize();
        }
    }
}
