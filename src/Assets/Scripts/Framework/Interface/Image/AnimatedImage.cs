/*
 * Wraps an Animation component. Launch plays it and marks it as launched, and from then on Update
 * destroys the object once playback stops, if m_destroyOnFinish is set.
 */
using UnityEngine;

namespace Selbenix.Framework.Interface.Image
{
    public class AnimatedImage : MonoBehaviour
    {
        /// <summary>
        /// Static, so clips added through SetAnimation get distinct names (anim0, anim1 and so on)
        /// across all instances.
        /// </summary>
        private static int s_animCounter = 0;

        public Animation m_animation;
        private bool m_animationHasBeenLaunched;
        public bool m_destroyOnFinish;

        // Use this for initialization
        void Start()
        {
            m_animation = GetComponent<Animation>();
        }

        void Update()
        {
            if (m_animationHasBeenLaunched)
            {
                if (!m_animation.isPlaying && m_destroyOnFinish)
                {
                    Destroy(gameObject);
                }
            }
        }

        public void Launch()
        {
            m_animation.Play();
            m_animationHasBeenLaunched = true;
        }

        public void SetAnimation(AnimationClip clip)
        {
            m_animation.AddClip(clip, "anim" + s_animCounter);
            s_animCounter++;
        }
    }
}
