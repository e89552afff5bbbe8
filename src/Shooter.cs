using UnityEngine;

/// <summary>
/// The kill-target gun, on the player's view camera. PlayerManager shows gun (and plays its
/// AudioSource) while firing and shakes shooter; each Fire shoots through the centre of this view
/// (not Camera.main, which may be the lobby's camera below the game) and kills the Enemy it hits.
/// </summary>
public class Shooter : MonoBehaviour
{
    public GameObject gun;
    public Transform shooter;

    /// <summary>
    /// index counts the shots of one burst (0, 1, 2); every shot aims the same way.
    /// </summary>
    public void Fire(int index)
    {
        Ray ray = GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            Enemy enemy = hit.collider.GetComponentInParent<Enemy>();
            if (enemy != null)
            {
                enemy.Die();
            }
        }
    }
}
