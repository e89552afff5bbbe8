/*
 * Spins the object about its local z axis at Speed degrees per second.
 */
using UnityEngine;

public class Gold : MonoBehaviour {
    public float Speed;
	void Start () {
	
	}
	
	void Update () {
        transform.Rotate(0,0,Speed* Time.deltaTime);
	}
}
