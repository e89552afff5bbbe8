/*
 * Minimap arrow that sets its RectTransform's world rotation to a given quaternion. The rect is
 * found on first use and cached. While none exists, every read repeats the lookup and logs an
 * error.
 */
using UnityEngine;

namespace BelmeDor {
    // attach this script to the image
    [AddComponentMenu("MiniMap/Map arrow")]
    public class MapArrow : MonoBehaviour
    {
        private RectTransform _arrowRect;
        public RectTransform ArrowRect
        {
            get
            {
                if (!_arrowRect)
                {
                    _arrowRect = GetComponent<RectTransform>();
                    if (!_arrowRect)
                        Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
                }
                return _arrowRect;
            }
        }

        public void rotate(Quaternion quat)
        {
            ArrowRect.rotation = quat;
        }
    }
}
