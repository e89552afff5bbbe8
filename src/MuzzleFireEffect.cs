/*
 * Flickers a muzzle flash by toggling its renderer every 0.025 s. Each step also jitters the flash
 * by up to 0.05 units on each axis around a point half a unit forward.
 */
using System.Collections;
using UnityEngine;

public class MuzzleFireEffect : MonoBehaviour
{
    Renderer ren;
    Transform thisT;

    float posOffset = 0.05f;

    void Start()
    {
        thisT = transform;
        ren = transform.GetComponent<Renderer>();
    }

    void OnEnable()
    {
        if (ren != null)
        {
            ren.enabled = true;
        }
        StartCoroutine(Blinking());
    }

    IEnumerator Blinking()
    {
        while (true)
        {
            // Unity runs OnEnable before Start on first activation, so ren may still be
            // unassigned; the loop waits frames until Start sets it.
            while (ren == null)
            {
                yield return null;
            }
            float x = Random.Range(-posOffset, posOffset);
            float y = Random.Range(-posOffset, posOffset);
            float z = Random.Range(-posOffset, posOffset);
            thisT.localPosition = new Vector3(0, 0, 0.5f) + new Vector3(x, y, z);
            ren.enabled = !ren.enabled;
            yield return new WaitForSeconds(0.025f);
        }
    }
}
