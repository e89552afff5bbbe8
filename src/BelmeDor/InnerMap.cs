/*
 * Gives the minimap image's usable radius: the smaller of the x and y distances from the pivot to
 * the bottom-left local corner. A 200×100 rect with a centred pivot has corner (-100,-50) and
 * gives 50.
 */
using UnityEngine;

namespace BelmeDor {
    // attach this script to the image
    [RequireComponent(typeof(UnityEngine.UI.Image))] // minimap inner map
    [AddComponentMenu("MiniMap/Inner map")]
    public class InnerMap : MonoBehaviour
    {
        private RectTransform _innerMapRect;
        public RectTransform InnerMapRect
        {
            get
            {
                if (!_innerMapRect) _innerMapRect = GetComponent<RectTransform>();
                return _innerMapRect;
            }
        }

        public float getMapRadius()
        {
            Vector3[] vecs = new Vector3[4];
            InnerMapRect.GetLocalCorners(vecs);
            float radius;
            // With an off-centre pivot, only the distances to the bottom-left corner count.
            if (Mathf.Abs(vecs[0].x) < Mathf.Abs(vecs[0].y))
            {
                radius = Mathf.Abs(vecs[0].x);
            }
            else
            {
                radius = Mathf.Abs(vecs[0].y);
            }
            return radius;
        }
    }
}
