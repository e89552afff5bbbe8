using UnityEngine;

public class ArenaControl : MonoBehaviour {
  
    //The prefab for the robot
    public GameObject robotPrefab;

    //What time is it
    public float timer = 0.0f;

    //Physical location of the spawn points
    public Transform[] spawns;

    //Whether spawning has started
    public static bool started;

    /// <summary>
    /// Resets the statics score and started, which otherwise carry over between scene loads.
    /// </summary>
    void Start()
    {
        score = 0;
        started = false;
    }

    public void start()
    {
        // Health is refilled before spawning begins.
        Health.currentHp = 100;
        started = true;
    }

    void OnDisable()
    {
        started = false;
    }
	// Update is called once per frame
	void Update () {
        if (started)
        {
            //Adjust the timer by the amount of time that has passed
            timer += Time.deltaTime;

            //Check if enough time has passed to spawn a new robot
            if (timer > t)
            {
                // Spawns one robot once more than t seconds have passed, at a random spawn point.
                // The timer then resets to 0, dropping any overshoot.
                GameObject robot = Instantiate(robotPrefab);
                robot.transform.position = spawns[Random.Range(0, spawns.Length)].position; 
                timer = 0;
            }
        }
     }

    //Static variable for keeping score
    public static int score = 0;
    //Time that must pass before there is a new robot. This can be decreased to have a faster appearance of robots
    public float t = 2.0f;
}
