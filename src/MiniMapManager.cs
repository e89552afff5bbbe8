/*
 * Places and moves a minimap icon and a floating tag for each tracked player or enemy transform.
 * AddMiniMap creates the icon under this object and the tag under its parent, then records both
 * with the target in a static list. FixedUpdate drops entries whose target has been destroyed and
 * repositions the rest. Icons are placed through the minimap camera, scaled from screen pixels to
 * this panel's size, and tags follow their target through the player camera. UpdateIcons removes a
 * single target's entry ahead of time.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniMapManager : MonoBehaviour
{
    private static MiniMapManager instance;

    public static MiniMapManager Instance
    {
        get { return instance; }
    }

    [SerializeField]
    private Camera _minimapCamera;
    public Camera minimapCamera { get { return _minimapCamera; } }

    [SerializeField]
    private Camera _playerCamera;
    public Camera playerCamera { get { return _playerCamera; } }

    [SerializeField]
    private GameObject _playerIconPrefab;
    public GameObject playerIconPrefab { get { return _playerIconPrefab; } }

    [SerializeField]
    private GameObject _enemyIconPrefab;
    public GameObject enemyIconPrefab { get { return _enemyIconPrefab; } }

    [SerializeField]
    private GameObject _tagPrefab;
    public GameObject tagPrefab { get { return _tagPrefab; } }

    /// <summary>
    /// Static, but recreated in Awake, so a reloaded scene starts with an empty list.
    /// </summary>
    private static List<MiniMapModel> icons;
    private Vector2 size;
    /// <summary>
    /// Lifts the tag 7 world units above the target's pivot before it is projected to the screen.
    /// </summary>
    private Vector3 tagOffset = new Vector3(0, 7, 0);

    private void Awake()
    {
        instance = this;       
        icons = new List<MiniMapModel>();
        // Read once; resizing the panel later does not change the icon scaling.
        size = GetComponent<RectTransform>().sizeDelta;
    }

    public void AddMiniMap(Transform trans,Camp camp)
    {
        Vector3 pos = GetViewPoint(trans);
        GameObject prefab = camp == Camp.Player ? playerIconPrefab : enemyIconPrefab;
        GameObject obj =  Instantiate(prefab);
        obj.transform.SetParent(transform);
        obj.GetComponent<RectTransform>().anchoredPosition3D = pos;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        GameObject tag = Instantiate(tagPrefab);
        // The tag sits beside the minimap rather than inside it because its position is in
        // player-camera screen space.
        tag.transform.SetParent(transform.parent);
        tag.transform.localPosition = GetTagViewPoint(trans);
        tag.transform.localRotation = Quaternion.identity;
        tag.transform.localScale = Vector3.one;
        if (camp == Camp.Player)
        {
            // The player's own tag is still created and tracked, but it stays hidden.
            tag.SetActive(false);
        }
        icons.Add(new MiniMapModel(trans, obj.GetComponent<RectTransform>(), tag.GetComponent<RectTransform>()));
    }

    public void UpdateIcons(Transform target)
    {
        try
        {
            // If no entry matches, reading Icon fails and the empty catch leaves the list as it
            // was, so unknown targets are ignored.
            MiniMapModel model = icons.Find(icon => icon.Target == target);
            Destroy(model.Icon.gameObject);
            Destroy(model.Tag.gameObject);
            icons.Remove(model);
        }
        catch { }
    }

    private Vector3 GetTagViewPoint(Transform trans)
    {
        Vector3 pos = trans.position + tagOffset;
        pos = playerCamera.WorldToScreenPoint(pos);
        // WorldToScreenPoint puts camera distance in z; zeroing it keeps the tag in the canvas
        // plane.
        pos.z = 0;
        return pos;
    }

    private Vector3 GetViewPoint(Transform trans)
    {
        Vector3 pos = minimapCamera.WorldToScreenPoint(trans.position);
        // Screen pixels are mapped to panel units, e.g. x 960 on a 1920-wide screen becomes half
        // of size.x.
        pos.x = (pos.x / Screen.width) * size.x;
        pos.y = (pos.y / Screen.height) * size.y;
        pos.z = 0;
        return pos;
    }

    private void FixedUpdate()
    {
        // Destroyed objects compare equal to null under Unity's overloaded ==, so entries for
        // killed enemies are removed here before any of their transforms is read.
        icons.RemoveAll(icon => icon.Target == null);
        for (int i = 0; i < icons.Count; i++)
        {
            Vector3 pos = GetViewPoint(icons[i].Target);
            icons[i].Icon.anchoredPosition3D = pos;
            // Negating the target's local yaw turns a heading in the world into the matching
            // rotation on the flat map.
            Vector3 rotation = new Vector3(0, 0, -icons[i].Target.localRotation.eulerAngles.y);
            icons[i].Icon.transform.localRotation = Quaternion.Euler(rotation);
            icons[i].Tag.anchoredPosition3D = GetTagViewPoint(icons[i].Target);
        }
    }

}
