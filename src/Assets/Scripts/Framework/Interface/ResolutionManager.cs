/*
 * Scales this object uniformly in Start by a factor chosen from the screen size.
 */
using UnityEngine;

namespace Selbenix.Framework.Interface
{
    public class ResolutionManager : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            //NOT TO CHANGE THE RATIO!
            gameObject.transform.localScale = Vector3.one * GetResolutionMultiplier();
        }

        /// <summary>
        /// Width is checked first: 2048 or more gives 2, and 1920–2047 gives 1.5. Otherwise a
        /// height of 700 or less gives 0.8. For example, 1024×600 gives 0.8 and 1280×720 gives 1.
        /// </summary>
        public float GetResolutionMultiplier()
        {
            if (Screen.width >= 2048)
            {
                return 2;
            }
            else if (Screen.width >= 1920)
            {
                return 1.5f;
            }
            else if (Screen.height <= 700)
            {
                return 0.8f;
            }
            return 1;
        }
    }
}
