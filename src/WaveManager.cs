using UnityEngine;

/// <summary>
/// Sends the alien game's enemies in waves. Wave n holds BaseEnemyNum + n * EnemyStep enemies, and
/// the next wave starts once no object tagged "Enemy" is left.
/// </summary>
[System.Serializable]
public class WaveManager : MonoBehaviour
{
	public GameObject[] Enemies;
	public Transform[] SpawnPoints;
	public int BaseEnemyNum;
	public int EnemyStep;
	public int WaveNum;
	public int NumEnemyInWaveMax;
	private GameUI gameUI;
	
	public WaveManager ()
	{
		BaseEnemyNum = 3;
		EnemyStep = 2;
	}
	
	public void Start ()
	{
		if (FindObjectOfType(typeof(GameUI)))
			gameUI = (GameUI)FindObjectOfType(typeof(GameUI));
	}
	
	public void Update ()
	{
		if (GameObject.FindGameObjectsWithTag("Enemy").Length <= 0)
			NextWave();
	}
	
	public void NextWave ()
	{
		WaveNum++;
		NumEnemyInWaveMax = BaseEnemyNum + WaveNum * EnemyStep;
		for (int i = 0; i < NumEnemyInWaveMax; i++)
		{
			Transform point = SpawnPoints[Random.Range(0, SpawnPoints.Length)];
			GameObject enemy = Instantiate(Enemies[Random.Range(0, Enemies.Length)], point.position, point.rotation);
			// Enemies live under this object, so they go with the game scene when it is unloaded.
			enemy.transform.SetParent(transform);
		}
		if (gameUI)
			gameUI.ShowMessage(LocalizationManager.GetInstance.GetValue("wave") + WaveNum, 3);
	}
}
