/*
 * Pulses the material's emission grey between 0 and 0.2 using sin(3t)/10 + 0.1, about once every
 * 2.1 seconds.
 */
using UnityEngine;

public class flikering : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
		float glow = Mathf.Sin(Time.time * 3.0f) / 10.0f + 0.1f;
		GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(glow, glow, glow, 1.0f));
	}
}
