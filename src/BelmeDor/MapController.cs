/*
 * Each LateUpdate places one Image icon per shown MapMarker on the mini-map, at the marker's
 * offset from the player on the ground plane, scaled from world units to map units and turned with
 * the player's heading. Icons are made on first sight under the MarkerGroup's rect and kept in a
 * dictionary keyed by marker. Icons of markers no longer shown or found are destroyed. Start must
 * find InnerMap, MarkerGroup and MapArrow among the children before the first LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BelmeDor
{
    // attach this script to the mini-map root, above InnerMap, MarkerGroup and MapArrow
    [AddComponentMenu("MiniMap/Map controller")]
    public class MapController : MonoBehaviour
    {
        public Transform playerTransform;
        /// <summary>
        /// World units from the player to the map's edge. Markers further away sit on the edge.
        /// </summary>
        public float mapRange = 50f;

        private InnerMap m_InnerMap;
        private MarkerGroup m_MarkerGroup;
        private MapArrow m_Arrow;
        private Dictionary<MapMarker, RectTransform> m_Icons = new Dictionary<MapMarker, RectTransform>();

        void Start()
        {
            m_InnerMap = GetComponentInChildren<InnerMap>();
            m_MarkerGroup = GetComponentInChildren<MarkerGroup>();
            m_Arrow = GetComponentInChildren<MapArrow>();
        }

        void LateUpdate()
        {
            if (playerTransform == null)
            {
                return;
            }
            float radius = m_InnerMap.getMapRadius();
            // The map turns with the player, so the player's forward is always up on it.
            Quaternion turn = Quaternion.Euler(0, 0, playerTransform.eulerAngles.y);

            List<MapMarker> shown = new List<MapMarker>();
            foreach (MapMarker marker in FindObjectsOfType<MapMarker>())
            {
                if (!marker.isShown)
                {
                    continue;
                }
                RectTransform icon;
                if (!m_Icons.TryGetValue(marker, out icon))
                {
                    icon = createIcon(marker);
                    m_Icons.Add(marker, icon);
                }
                Vector3 offset = marker.transform.position - playerTransform.position;
                // The ground offset (x, z) becomes the map's (x, y), scaled by radius/mapRange:
                // with radius 100 and mapRange 50, a marker 10 units east at heading 0 lands at
                // (20, 0).
                Vector3 pos = turn * new Vector3(offset.x, offset.z, 0) * (radius / mapRange);
                // ClampMagnitude keeps the direction but pins anything beyond radius to the rim:
                // 80 units away gives 160 map units, shown at 100.
                icon.anchoredPosition3D = Vector3.ClampMagnitude(pos, radius);
                shown.Add(marker);
            }

            //移除隐藏、关闭或已销毁的标记图标
            List<MapMarker> removed = new List<MapMarker>();
            // Keys are collected first and removed after, since changing the dictionary while
            // enumerating its keys would throw.
            foreach (MapMarker marker in m_Icons.Keys)
            {
                if (!shown.Contains(marker))
                {
                    removed.Add(marker);
                }
            }
            for (int i = 0; i < removed.Count; i++)
            {
                Destroy(m_Icons[removed[i]].gameObject);
                m_Icons.Remove(removed[i]);
            }

            m_Arrow.rotate(turn);
        }

        RectTransform createIcon(MapMarker marker)
        {
            GameObject go = new GameObject(marker.name + "Icon");
            go.AddComponent<Image>();
            RectTransform icon = go.GetComponent<RectTransform>();
            icon.SetParent(m_MarkerGroup.MarkerGroupRect);
            icon.localRotation = Quaternion.identity;
            icon.localScale = Vector3.one;
            icon.sizeDelta = new Vector2(10f, 10f);
            return icon;
        }
    }
}
