/*
 * Lazily caches the RectTransform that RequireComponent guarantees on this object, fetching it on
 * first access of MarkerGroupRect.
 */
using UnityEngine;
//小地图组控件类
namespace BelmeDor
{
	[AddComponentMenu("MiniMap/Marker Group")]
	[RequireComponent(typeof(RectTransform))]
	public class MarkerGroup : MonoBehaviour
	{
		public RectTransform MarkerGroupRect {
			get {
				if (!_rectTransform) {
					_rectTransform = GetComponent<RectTransform> ();
				}
				return _rectTransform;
			}
		}
		private RectTransform _rectTransform;
	}
}
