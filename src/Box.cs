/*
 * Drives a falling box that sinks at a fixed speed without gravity. After its lifetime it removes
 * itself, and if it was never shot it first spawns an explosion and costs the player 5 hp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Box : MonoBehaviour {

    Rigidbody rb;
    public float downSpeed;
    public float longTime;
    public bool isShooted;
    public GameObject exp;
    // Use this for initialization
    void Start () {
        Init();
	}

    // Update is called once per frame
    void Update()
    {
        // Velocity is overwritten every frame, so a downSpeed of 0 holds the box still in the air.
        rb.velocity = new Vector3(0, -1, 0) * downSpeed;
    }

    private void Init()
    {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        StartCoroutine(WaitToDestroy());
    }

    private IEnumerator WaitToDestroy()
    {
        yield return new WaitForSeconds(longTime);

        if(gameObject.CompareTag("Box") && (isShooted == false))
        {
            Instantiate(exp, transform.position, Quaternion.identity);
            GameMgr.Instance.AddHp(-5);
        }
        Destroy(gameObject);
    }
}
