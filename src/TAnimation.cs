/*
 * Plays a sprite sequence on an Image, stepping at KeyframRate frames per second. All sprites
 * under the Resources path Path are loaded again on each enable. It either loops forward or, when
 * MirrorLoop is set, bounces back and forth.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TAnimation : MonoBehaviour
{
    [Range(10f, 25f)]
    public int KeyframRate;
    public bool MirrorLoop;
    public string Path;
    Image tImage;
    Sprite[] sprites;

    private int nowKey;

    private bool add = true;

    private void OnEnable()
    {
        tImage = GetComponent<Image>();
        sprites = Resources.LoadAll<Sprite>(Path);
        nowKey = 0;
        add = true;
        // At least one sprite must load, since index 0 is shown immediately.
        tImage.sprite = sprites[nowKey];
        if (MirrorLoop)
        {
            StartCoroutine(Play(true));
        }
        else
        {
            StartCoroutine(Play());
        }
    }

    /// <summary>
    /// The index advances before the wait, so the sprite 0 that OnEnable set stays for one
    /// interval. At a rate of 20 each frame lasts 0.05 s, and the index wraps to 0 after the last
    /// sprite.
    /// </summary>
    IEnumerator Play()
    {
        while (true)
        {
            nowKey++;
            if (nowKey >= sprites.Length) nowKey = 0;
            yield return new WaitForSeconds(1f / KeyframRate);
            tImage.sprite = sprites[nowKey];
        }
    }

    IEnumerator Play(bool loop)
    {
        while (true)
        {
            Animation(add);
            // The direction flips at either end, giving 0,1,2,1,0,1,… for three sprites. Each
            // enable starts forward from 0.
            if (nowKey == sprites.Length - 1 || nowKey == 0)
            {
                add = !add;
            }
            yield return new WaitForSeconds(1f / KeyframRate);
        }
    }

    void Animation(bool add)
    {
        Debug.Log(nowKey);
        tImage.sprite = sprites[nowKey];
        if (add)
        {
            nowKey++;
        }
        else
        {
            nowKey--;
        }
    }

}
