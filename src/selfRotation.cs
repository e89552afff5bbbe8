using UnityEngine;

public class selfRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins about -Z at 200 degrees per second regardless of frame rate.
        transform.Rotate(-Vector3.forward * 200 * Time.deltaTime);
	}
}
