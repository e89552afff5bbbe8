/*
 * Lets the object move physically for 0.05 seconds, then strips its Rigidbody and colliders so it
 * stops interacting, and removes it after four seconds.
 */
using UnityEngine;
using System.Collections;

public class Cube : MonoBehaviour {

	IEnumerator Start () {
        Destroy(gameObject, 4.0f);
		yield return new WaitForSeconds(0.05f);
		Destroy(GetComponent<Rigidbody>());
		Destroy(GetComponent<BoxCollider>());
        Collider[] colliders = GetComponentsInChildren<Collider>();
		foreach(Collider col in colliders){
			col.enabled = false;
		}
	}
	void Update () {
        

	}
	
}
