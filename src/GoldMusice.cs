/*
 * Plays the AudioSource on this object whenever a trigger collider tagged Gold enters it.
 */
using UnityEngine;

public class GoldMusice : MonoBehaviour {
    
	void Start () {
	
	}
	
	void Update () {
	
	}

   

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Gold")
        {
            
               GetComponent<AudioSource>().Play();
            
                

        }
    }

   

    
}
