using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's carousel of game cards. Cards are children of this object, spacing apart along x with
/// the current one in the middle at full size and the others at sideScale. The object must sit at
/// world x = 0: cards are drawn farthest from x = 0 first (myComparer), so the centred card is on top.
/// </summary>
public class CoverFlow : MonoBehaviour
{
    public static CoverFlow sharedInstance;
    public static int currentIndex;
    public static List<GameObject> photos = new List<GameObject>();

    public GameObject cardPrefab;
    public float spacing = 300f;
    public float sideScale = 0.8f;

    void Awake()
    {
        sharedInstance = this;
    }

    public static GameObject addGameInfo()
    {
        GameObject card = Instantiate(sharedInstance.cardPrefab);
        card.transform.SetParent(sharedInstance.transform);
        card.transform.localScale = Vector3.one;
        photos.Add(card);
        return card;
    }

    // The caller destroys the card objects; this only forgets them.
    public void Clear()
    {
        photos.Clear();
    }

    public void Reset()
    {
        currentIndex = 0;
        Place();
    }

    public void ResetCurrent()
    {
        Place();
    }

    public void moveSlider(int index)
    {
        currentIndex = Mathf.Clamp(index, 0, photos.Count - 1);
        Place();
    }

    void Place()
    {
        for (int i = 0; i < photos.Count; i++)
        {
            photos[i].transform.localPosition = new Vector3((i - currentIndex) * spacing, 0, 0);
            photos[i].transform.localScale = i == currentIndex ? Vector3.one : Vector3.one * sideScale;
        }
        // Later siblings draw on top, so the cards go last in order from farthest to nearest.
        GameObject[] cards = photos.ToArray();
        System.Array.Sort(cards, new myComparer());
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].transform.SetAsLastSibling();
        }
    }
}
