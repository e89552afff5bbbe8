using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kill-target enemy. Walks a random EnemyManager path at GameManager's enemy speed. Reaching the
/// last waypoint costs the player one HP; being shot counts a kill. Either way the enemy goes; its
/// mini-map icon and tag are dropped whenever it is destroyed (GameManager clears enemies at game over).
/// </summary>
public class Enemy : MonoBehaviour
{
    private List<Vector3> path;
    private int index;
    private bool dead;

    private void Start()
    {
        path = EnemyManager.GetPath();
    }

    private void Update()
    {
        if (dead) return;
        Vector3 dir = path[index] - transform.position;
        float step = GameManager.Instance.EnemyMoveSpeed * Time.deltaTime;
        if (dir.magnitude > step)
        {
            transform.rotation = Quaternion.LookRotation(dir);
            transform.position += dir.normalized * step;
            return;
        }
        transform.position = path[index];
        index++;
        if (index >= path.Count)
        {
            PlayerManager.Instance.PlayerHp--;
            PlayerManager.Instance.OnDamage();
            Remove();
        }
    }

    /// <summary>
    /// Called by Shooter when a shot hits this enemy.
    /// </summary>
    public void Die()
    {
        if (dead) return;
        GameManager.Instance.KillCount++;
        Remove();
    }

    private void Remove()
    {
        // Destroy waits for the end of the frame, so dead keeps a second hit or the path end from
        // counting again.
        dead = true;
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        MiniMapManager.Instance.UpdateIcons(transform);
    }
}
