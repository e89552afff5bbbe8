/*
 * Runs one level: it holds the difficulty values enemies read, counts kills and ends the round on
 * a win or a loss. Setting KillCount clamps the count and raises OnKillEnemy, whose handler ends
 * the game once the target is reached. A PlayerManager health change to zero ends it with the lose
 * text. In both cases GameOver disables the spawner and destroys every Enemy in the scene, and
 * then the menu panel shows the localized result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    public static GameManager Instance
    {
        get { return instance; }
    }

    public static event System.Action<int> OnKillEnemy;
    
    /// <summary>
    /// Static so other scripts can read the target without the instance; copied from targetCount in
    /// Awake.
    /// </summary>
    public static int MaxClearTargetCount { get; private set; }

    public int KillCount
    {
        get { return killCount; }
        set
        {
            // The event fires on every set, even when the value is unchanged: with target 20,
            // setting 21 stores 20 and reports 20 again.
            killCount = Mathf.Clamp(value, 0, MaxClearTargetCount);
            OnKillEnemy?.Invoke(killCount);
        }
    }

    public float EnemyMoveSpeed
    {
        get { return enemyMoveSpeed; }
    }

    public float EnemyCreateSpeed
    {
        get { return enemyCreateSpeed; }
    }

    private int killCount;

    public GameObject _menu;

    [SerializeField]
    private Text levelTitle;

    [SerializeField]
    private EnemyManager enemy;

    [SerializeField]
    private PlayerManager player;

    [SerializeField]
    [Range(10, 500)]
    private int targetCount = 20;

    [SerializeField]
    [Range(0.5f, 30f)]
    private float enemyMoveSpeed = 8;

    [SerializeField]
    [Range(2, 10f)]
    private float enemyCreateSpeed = 5f;
    
    private int maxLevelCount;

    private void Awake()
    {
        instance = this;
        MaxClearTargetCount = targetCount;
        killCount = 0;
        levelTitle.text = SceneManager.GetActiveScene().name;
        // Number of scenes in the build settings, compared against the next build index when the
        // target is reached.
        maxLevelCount = SceneManager.sceneCountInBuildSettings;        
    }

    private void OnEnable()
    {
        OnKillEnemy += GameManager_OnKillEnemy;
        PlayerManager.PlayerHealthChange += PlayerManager_PlayerHealthChange;
    }

    private void OnDisable()
    {
        OnKillEnemy -= GameManager_OnKillEnemy;
        PlayerManager.PlayerHealthChange -= PlayerManager_PlayerHealthChange;
    }

    private void GameManager_OnKillEnemy(int value)
    {
        // Equality is enough because the KillCount setter never lets the count go past the target.
        if (value == MaxClearTargetCount)
        {
            GameOver();
            int nextlevelIndex = SceneManager.GetActiveScene().buildIndex;
            nextlevelIndex++;
            if (nextlevelIndex < maxLevelCount)
            {
                _menu.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Congratulation");
                _menu.SetActive(true);
            }
            else
            {
                _menu.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Congratulation");
                _menu.SetActive(true);
            }

        }
    }

    private void PlayerManager_PlayerHealthChange(int value)
    {
        // PlayerHp is clamped to 0..10, so 0 is the only losing value.
        if (value == 0)
        {
            // Stops firing and disables PlayerManager so that held input does nothing while the
            // menu is shown.
            player.StopAllBehavior();
            GameOver();
            _menu.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Lose");
            _menu.SetActive(true);
        }
    }

    private void GameOver()
    {
        enemy.enabled = false;
        // FindObjectsOfType returns active Enemy objects only; each one found is destroyed.
        List<Enemy> list = new List<Enemy>(FindObjectsOfType<Enemy>());
        list.ForEach(e =>
        {
            Destroy(e.gameObject);
        });
    }

    public void backToMenu()
    {
        MainControl.sharedInstance.switchScene("IN05");
    }

    public void replay()
    {
        MainControl.sharedInstance.reloadScene();
    }
}
