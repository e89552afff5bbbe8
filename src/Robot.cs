using UnityEngine;

/// <summary>
/// An arena robot (ArenaControl's robotPrefab). While a round runs it walks at the player (the
/// object named Player) and, once within reach, hits it every hitTime seconds, lowering
/// Health.currentHp. ArenaShooter kills it.
/// </summary>
public class Robot : MonoBehaviour {

    //Walking speed
    public float speed = 2.0f;

    //How close the robot must be to hit the player
    public float reach = 2.0f;

    //Health taken by one hit
    public int damage = 10;

    //Time between two hits
    public float hitTime = 1.0f;

    private Transform player;
    private float timer = 0.0f;

	void Start () {
        player = GameObject.Find("Player").transform;
	}

	void Update () {
        if (!ArenaControl.started)
        {
            return;
        }
        Vector3 dir = player.position - transform.position;
        if (dir.magnitude > reach)
        {
            transform.position += dir.normalized * speed * Time.deltaTime;
        }
        else
        {
            timer += Time.deltaTime;
            if (timer > hitTime)
            {
                Health.currentHp -= damage;
                timer = 0;
            }
        }
	}
}
