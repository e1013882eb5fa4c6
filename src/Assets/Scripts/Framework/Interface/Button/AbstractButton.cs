/*
 * Base for buttons that need a BoxCollider. The private OnPress and OnClick message handlers pass
 * events to the subclass hooks only while this component is enabled. SetBackgroundImage swaps the
 * optional LocalizedImage background.
 */
using UnityEngine;

namespace Selbenix.Framework.Interface.Button
{
    [RequireComponent(typeof(BoxCollider))]
    public abstract class AbstractButton : MonoBehaviour
    {
        public Selbenix.Framework.Interface.Image.LocalizedImage m_background;

        private void OnPress(bool pressed)
        {
            if (enabled)
            {
                _onPress(pressed);
            }
        }

        protected abstract void _onPress(bool pressed);

        private void OnClick()
        {
            if (enabled)
            {
                _onClick();
            }
        }

        protected abstract void _onClick();

        /// <summary>
        /// Does nothing when no background is assigned.
        /// </summary>
        protected void SetBackgroundImage(string image)
        {
            if (m_background != null)
            {
                m_background.ChangeImage(image);
            }
        }
    }
}
