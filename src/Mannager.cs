using UnityEngine;

public class Mannager : MonoBehaviour {
	public GameObject Zombie;
	public float timer=0;
	public int Num=0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;  

		// Num pairs spawn about every 4 s. With Num 0 nothing spawns.
		if (timer > 4) {  
			for(int i=0;i<Num&&timer>3;i++)
			{
				Instantiate(Zombie, new Vector3(Random.Range(41.88f, 36.59f), 1, Random.Range(1,5.8f)), Quaternion.identity);  
				Instantiate(Zombie, new Vector3(Random.Range(3.26f,-1.55f), 1, Random.Range(39.71f,44.93f)), Quaternion.identity);  
			}
			timer=0;
		}
	}
}
