/*
 * A button that swaps between default and clicked background images and raises pressed, unpressed
 * and clicked callbacks. On click it also plays a localized sound and sends an analytics event.
 * _onPress and _onClick override AbstractButton hooks. A press shows the clicked image and a
 * release records its time. Update then restores the default image once MIN_BUTTON_ACTIVE_TIME has
 * passed. The click sound comes from a LocalizedAudioResource added in Start, so m_sound is a
 * localized resource name.
 */
using Selbenix.Framework.Audio;
using System;
using UnityEngine;

namespace Selbenix.Framework.Interface.Button
{
    public class SimpleButton : AbstractButton
    {
        /// <summary>
        /// Measured in seconds of Time.fixedTime, so even a quick tap shows the clicked image until
        /// half a second after release.
        /// </summary>
        private const float MIN_BUTTON_ACTIVE_TIME = 0.5f;

        public Action<SimpleButton> onPressed;
        public Action<SimpleButton> onUnpressed;
        public Action<SimpleButton> onClicked;
        public string m_defaultImage;
        public string m_clickedImage;
        public string m_sound;
        private LocalizedAudioResource m_soundResource;
        public string m_analyticsIdentifier;
        /// <summary>
        /// True while the button is held down.
        /// </summary>
        private bool m_isActive;
        /// <summary>
        /// Tracks whether the clicked image may be showing, so Update restores the default image
        /// only once per release.
        /// </summary>
        private bool m_isActiveImage;
        private float m_disactiveTime;

        // Use this for initialization
        void Start()
        {
            if (!m_defaultImage.Equals(string.Empty))
            {
                SetBackgroundImage(m_defaultImage);
            }

            // The component's own Start does the actual load later, so GetClip can be null at
            // first. _onClick checks for that.
            m_soundResource = gameObject.AddComponent<LocalizedAudioResource>();
            m_soundResource.SetResourceName(m_sound);
            m_isActive = false;
        }

        void Update()
        {
            // For example, with a release at fixedTime 3.2, the default image comes back on the
            // first Update after 3.7, unless the button is pressed again first.
            if (!m_isActive
                && Time.fixedTime - m_disactiveTime > MIN_BUTTON_ACTIVE_TIME
                && !m_defaultImage.Equals(string.Empty)
                && m_isActiveImage)
            {
                SetBackgroundImage(m_defaultImage);
                m_isActiveImage = false;
            }
        }

        protected override void _onPress(bool pressed)
        {
            if (pressed)
            {
                if (!m_clickedImage.Equals(string.Empty))
                {
                    SetBackgroundImage(m_clickedImage);
                }
                OnPressed();
                m_isActive = true;
                m_isActiveImage = true;
            }
            else
            {
                OnUnpressed();
                m_isActive = false;
                m_disactiveTime = Time.fixedTime;
            }
        }

        protected virtual void OnPressed()
        {
            // Callbacks are suppressed while this component is disabled.
            if (enabled && onPressed != null)
            {
                onPressed(this);
            }
        }

        protected virtual void OnUnpressed()
        {
            if (enabled && onUnpressed != null)
            {
                onUnpressed(this);
            }
        }

        protected virtual void OnClicked()
        {
            if (enabled && onClicked != null)
            {
                onClicked(this);
            }
        }

        protected override void _onClick()
        {
            if (enabled)
            {
                // The sound plays first, then callbacks run, then analytics is sent with -1 as its
                // value. All three are skipped while disabled.
                if (m_soundResource.GetClip() != null)
                {
                    SoundPlayer.PlaySound(m_soundResource.GetClip());
                }
                OnClicked();

                if (!m_analyticsIdentifier.Equals(string.Empty))
                {
                    Analytics.sendEvent(GoogleAnalytics.AnalyticsConst.ANALYTICS_CATEGORY_INTERACTION,
                                        GoogleAnalytics.AnalyticsConst.ANALYTICS_ACTION_BUTTON_PRESSED,
                                        m_analyticsIdentifier,
                                        -1);
                }
            }
        }
    }
}
