/*
 * Fades the light linearly from intensity 6 to near zero over about one second, for example 3 at
 * half a second, then holds it at 0.
 */
using UnityEngine;

public class light_dim : MonoBehaviour {
    float timeout = 1.0f;
	void Start () {
        
	}
	
	void Update () {
        if (timeout > 0.01f)
        {
            timeout -= Time.deltaTime;
            GetComponent<Light>().intensity = timeout*6;
        }
        else
        {
            GetComponent<Light>().intensity = 0;
        }
	}
}
