using UnityEngine;

namespace BelmeDor
{
    // attach this script to each object shown on the mini-map
    [AddComponentMenu("MiniMap/Map marker")]
    public class MapMarker : MonoBehaviour
    {
        /// <summary>
        /// MapController shows an icon for every active marker while this is set.
        /// </summary>
        public bool isShown = true;

        public void hide()
        {
            isShown = false;
        }
    }
}
