/*
 * Keeps score and wave data on an object kept across scene loads. Each frame it copies the wave
 * number and enemy maximum from the WaveManager found at Start, and destroys itself if there is
 * none. When the player's Hp reaches zero and a Fadein is present, End fades out, waits four
 * seconds, sets isEnd and fades back in.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AlientGameJs : MonoBehaviour
{
	public int Score;
	public int Wave;
	public int EnemysCount;
	public WaveManager waveManager;
	public Status player;
	private bool playing;
	public bool isEnd;
	
	public AlientGameJs ()
	{
	}
	
	public virtual void Awake ()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
	
	public virtual void Start ()
	{
		playing = true;
		Score = 0;
		Wave = 1;
		if(FindObjectOfType(typeof(WaveManager))) waveManager = (WaveManager)FindObjectOfType(typeof(WaveManager));
	}
	
	public virtual void AddScore (int score)
	{
		// Points stop counting once the player's Hp is zero or below.
		if (player.Hp > 0)
			Score += score;
	}
	
	public virtual void Update ()
	{
		if(waveManager)
		{
			Wave = waveManager.WaveNum;
			EnemysCount = waveManager.NumEnemyInWaveMax;
		}
		else
		{
			Destroy(gameObject);
		}
		
		if(playing == true && player && player.Hp <= 0 && GetComponent(typeof(Fadein)))
		{
			// Clearing playing before starting End makes the ending run only once.
			playing = false;
			StartCoroutine(End());
		}
	}
	
	public virtual IEnumerator End ()
	{
		((Fadein)GetComponent(typeof(Fadein))).FadeOut();
		yield return new WaitForSeconds(4);
		isEnd = true;
		((Fadein)GetComponent(typeof(Fadein))).FadeIn();
	}
}
