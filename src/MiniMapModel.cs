using UnityEngine;

/// <summary>
/// One tracked transform with its mini-map icon and its screen tag.
/// </summary>
public class MiniMapModel
{
    public Transform Target { get; private set; }
    public RectTransform Icon { get; private set; }
    public RectTransform Tag { get; private set; }

    public MiniMapModel(Transform target, RectTransform icon, RectTransform tag)
    {
        Target = target;
        Icon = icon;
        Tag = tag;
    }
}
