/*
 * Spawns enemies on a timer and hands them walking routes built from the scene hierarchy. Each
 * direct child of this object is one route, and that child's own children, in order, are its
 * waypoints. Start reads the routes into pathNodes and then starts the spawn loop, which places
 * each enemy at startPoint and registers it with MiniMapManager. GetPath returns one route picked
 * at random, and Start reads GameManager.Instance, which GameManager sets in its Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    private static EnemyManager instance;

    public static EnemyManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Upper bound, in seconds, of the wait between spawns; copied from GameManager in Start.
    /// </summary>
    private float CreatSpeed { get; set; }

    [SerializeField]
    private Transform startPoint;
    [SerializeField]
    private GameObject[] enemyPrefabs;

    /// <summary>
    /// The outer list holds routes and each inner list holds world positions; AddPath replaces
    /// whatever value is stored here.
    /// </summary>
    [SerializeField]
    private List<List<Vector3>> pathNodes;
    private Transform pathRoot;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        CreatSpeed = GameManager.Instance.EnemyCreateSpeed;
        AddPath();
        StartCoroutine(CreateEnemy());
    }

    /// <summary>
    /// Positions are read at call time, so waypoints moved later keep their old place until AddPath
    /// runs again; a child with no children gives an empty route.
    /// </summary>
    private void AddPath()
    {
        pathRoot = transform;
        pathNodes = new List<List<Vector3>>();

        for (int i = 0; i < pathRoot.childCount; i++)
        {
            Transform trans = pathRoot.GetChild(i);
            List<Vector3> list = new List<Vector3>();

            for (int j = 0; j < trans.childCount; j++)
            {
                list.Add(trans.GetChild(j).position);
            }

            pathNodes.Add(list);
        }
    }

    /// <summary>
    /// Int Random.Range excludes its upper bound, so with 3 routes rand is 0, 1 or 2; at least one
    /// route must exist.
    /// </summary>
    public static List<Vector3> GetPath()
    {
        int rand = Random.Range(0, Instance.pathNodes.Count);
        return Instance.pathNodes[rand];
    }

    private void OnDrawGizmos()
    {
        // Rebuilt on every editor redraw so the red lines follow moved waypoints; a route with
        // fewer than two points draws nothing.
        AddPath();
        if (pathNodes.Count == 0) return;

        for (int i = 0; i < pathNodes.Count; i++)
        {
            var path = pathNodes[i];
            if (path.Count >= 2)
            {
                for (int j = 1; j < path.Count; j++)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawLine(path[j - 1], path[j]);
                }
            }
        }
    }

    private IEnumerator CreateEnemy()
    {
        // Coroutines keep running on a disabled component, so this check is what ends spawning
        // once GameManager.GameOver disables the manager.
        while (enabled)
        {
            GameObject enemy = Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)]);
            enemy.transform.position = startPoint.position;
            enemy.transform.localScale = Vector3.one;
            MiniMapManager.Instance.AddMiniMap(enemy.transform, Camp.Enemy);
            // Float Random.Range includes both ends: with CreatSpeed 5 the wait falls between
            // about 3.33 and 5 seconds.
            yield return new WaitForSeconds(Random.Range(CreatSpeed / 1.5f, CreatSpeed));
        }
    }
}
