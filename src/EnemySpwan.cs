/*
 * Runs the wave sequence. SpawnEnemy loops over Wave waves; each time it waits until no object
 * tagged Enemy remains, announces the wave, then spawns that wave's enemies one at a time with
 * stats from the matching WaveItem. After the last wave it sets IsWaveDone and starts
 * IsEnemyAlive. That routine polls every two seconds and, once the field is clear, frees the
 * cursor, disables the player and shows the win panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 游戏控件
/// </summary>
public class GameControl : MonoBehaviour {

    public int Wave = 6;    //波数
    public int WaveWaitTime = 2;    //波数之间的间隔
    public Text WavaUI;         // 介绍第几波敌人的UI    
    public GameObject Enemy;    //敌人预设
    /// <summary>
    /// Waves 1 and 2 spawn at index 0 or 1 and later waves at 2 or 3, so at least four entries are
    /// needed once Wave reaches 3.
    /// </summary>
    public Transform[] SpawnPos;        // 敌人生成的位置 数组  敌人会按照数组的序列，随机从 其中两个位置生成

    
    private bool IsWaveDone;        //判断 敌人是否全部生成
    
    /// <summary>
    /// Entry j-1 configures wave j, so the list needs at least Wave entries.
    /// </summary>
    [SerializeField]
    public List<WaveItem> item = new List<WaveItem>();

    public GameObject GameWinPlane; //游戏获胜UI
	public GameObject Player1;
	public GameObject Player2;


    public GameObject JumpPlane;

    GameObject[] go;
    void Start () {
        StartCoroutine("SpawnEnemy");
    }

	void Update(){
	}

    // 判断是否还有存活的敌人
    IEnumerator IsEnemyAlive()
    {
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            yield return new WaitForSeconds(2);
            if (IsWaveDone) //必要性判断
            {
				GameObject[] go = GameObject.FindGameObjectsWithTag("Enemy");
				if (go.Length <= 0)
				{
					Debug.Log("游戏胜利");
					//解锁鼠标
					Cursor.lockState = CursorLockMode.None;
					Cursor.visible = true;
					// the player stops, as at game over, so the cursor stays free and the gun stops
					PlayerControl.instance.enabled = false;
					GameWinPlane.SetActive(true);

                    kernel.AudioManager.PlayAudioEffectB("胜利");
                    yield break;
				}
            }
        }
    }

	private bool IsEnemyCleared()
	{
		GameObject[] go = GameObject.FindGameObjectsWithTag("Enemy");
		return go.Length <= 0;
	}
    /// <summary>
    /// 生成敌人
    /// </summary>
    /// <returns></returns>
    IEnumerator SpawnEnemy()
    {
        yield return  new WaitForSeconds(0.01f);
        //倒计时 等待 开始游戏界面的 时间之后再执行
		for(int j =1; j <= Wave;j++)
		{
			//等待场内敌人死亡
			yield return new WaitUntil (() => {
				return IsEnemyCleared();
			});
            /* 下一波敌人之前 休息2秒 */
            yield return new WaitForSeconds(2);

            WavaUI.text = LocalizationManager.GetInstance.GetValue("wave") + j + LocalizationManager.GetInstance.GetValue("incoming");
            // The announcement stays up for WaveWaitTime minus half a second, then a half-second
            // blank gap follows; with the default 2 that is 1.5 s of text.
            yield return new WaitForSeconds(WaveWaitTime - 0.5f);
			WavaUI.text = string.Empty;
            yield return new WaitForSeconds(0.5f);

            for (int w = 0; w < item[j-1].WaveEnemys; w++)
			{
                int posIndex;
                if (j>=3)
                {
                    // Integer Random.Range excludes its maximum, so this picks 2 or 3.
                    posIndex = Random.Range(2, 4);
                }
                else
                {
                    posIndex = Random.Range(0, 2);
                }
                GameObject go = Instantiate(Enemy, SpawnPos[posIndex].position, Enemy.transform.rotation);
				go.GetComponent<EnemyControl> ().Init (item[j-1].Attack , item[j-1].Health);
				yield return new WaitForSeconds(item[j-1].SpawnEnemysTime);
			}

		}
        IsWaveDone = true;
        StartCoroutine("IsEnemyAlive");    //判断敌人是否死亡
    }
}

[System.Serializable]
public class WaveItem
{
    public float SpawnEnemysTime;   //敌人生成时间
    public int WaveEnemys;  //敌人数量
    public int Attack;  //敌人攻击
    public int Health;  // 敌人生命
}
