/*
 * Declares a component whose Start is empty, so adding it changes nothing.
 */
using UnityEngine;

public class Set60Fps : MonoBehaviour {
    
	void Start () {
	}
	
	
}
