/*
 * Shows health or ammo as a row of icons, the children of hpContent. When PlayerManager reports a
 * change, the first N icons are turned on and the rest off. mType chooses which PlayerManager
 * event is subscribed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GranuleUI : MonoBehaviour
{
    [SerializeField]
    Transform hpContent;
    public GranuleType mType;
    [SerializeField]
    List<GameObject> list = new List<GameObject>();

    /// <summary>
    /// Runs in the editor and rebuilds the icon list from hpContent's current children, in child
    /// order, so the serialized list matches the hierarchy without manual assignment.
    /// </summary>
    void OnValidate()
    {
        list.Clear();
        for (int i = 0; i < hpContent.childCount; i++)
        {
            list.Add(hpContent.GetChild(i).gameObject);
        }
    }

    void OnEnable()
    {
        switch (mType)
        {
            case GranuleType.AR:
                PlayerManager.BulletCountChange += PlayerManager_BulletCountChange;
                break;
            case GranuleType.HP:
                PlayerManager.PlayerHealthChange += PlayerManager_PlayerHealthChange;
                break;
            default:
                break;
        }
    }

    void OnDisable()
    {
        switch (mType)
        {
            case GranuleType.AR:
                PlayerManager.BulletCountChange -= PlayerManager_BulletCountChange;
                break;
            case GranuleType.HP:
                PlayerManager.PlayerHealthChange -= PlayerManager_PlayerHealthChange;
                break;
            default:
                break;
        }
    }

    void PlayerManager_PlayerHealthChange(int value)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // With value 3 and five icons, icons 0 to 2 are shown and 3 to 4 hidden; a value of 0
            // or below hides all.
            if (i < value)
                list[i].gameObject.SetActive(true);
            else
                list[i].gameObject.SetActive(false);
        }
    }

    void PlayerManager_BulletCountChange(int value)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Ammo is scaled to 15 icons: with MaxBulletCount 30 the divisor is 2, so 10 bullets
            // lights icons 0 to 4.
            if (i < (value / (PlayerManager.MaxBulletCount / 15f)))
                list[i].gameObject.SetActive(true);
            else
                list[i].gameObject.SetActive(false);
        }

        // An empty magazine raises the shared reload flag that ReloadUI clears once its refill
        // finishes.
        if (value == 0)
        {
            PlayerManager.Reloading = true;
        }
    }
}
