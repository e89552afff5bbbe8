/*
 * Holds one round's remaining time, hp and score, and pushes each change to the UIGame panel if
 * one exists. On Start it copies the difficulty into BoxInsCtrl and starts a 100-second countdown.
 * The round ends when either the countdown or hp reaches zero, and GameOver then stops this
 * object's coroutines. Boxes reach it through Instance to take hp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelmeDor;
using UnityEngine.UI;

public class GameMgr : MonoBehaviour
{
    public Text scoret;

    //单例对象
    public static GameMgr instance = null;

    //剩余时间
    private float timeLeft = 0;

    //血量
    private int hp = 0;

    //得分
    private int score = 0;

    // Static, so the mode chosen in the menu scene reaches the game scene's GameMgr.
    public static GAMEMODE gameMode;
    /// <summary>
    /// Static, so it outlives a scene. start() sets it and OnDisable clears it, so a newly loaded
    /// round begins unstarted.
    /// </summary>
    public static bool started = false;

    public static GameMgr Instance
    {
        get
        {
            return GameMgr.instance;
        }
    }

    public void start()
    {
        started = true;
    }
    void OnDisable()
    {
        started = false;
    }

    public int Hp
    {
        get { return hp; }
        set
        {

            //受攻击后显示受伤画面
            if (value < hp && FindObjectOfType<UIGame>() != null)
                FindObjectOfType<UIGame>().GetDamageShow();
            // Example: with hp at 3, AddHp(-5) gives a value of -2, which shows damage, clamps to
            // 0 and ends the game.
            hp = Mathf.Clamp(value, 0, 100);
            if (hp <= 0)
            {
                GameOver();
            }
        }
    }

    private void Update()
    {
        scoret.text = "Score:" + score;
    }

    public int Score
    {
        get { return score; }
        private set { score = value; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InitLevel();//初始化关卡
    }

    /// <summary>
    /// 初始化关卡
    /// </summary>
    void InitLevel()
    {

        BoxInsCtrl bsc = FindObjectOfType<BoxInsCtrl>();
        // Fall speed, then box lifetime in seconds: EASY 0 and 10, NORMAL 3 and 7, HARD 7 and 3.
        // Any other value leaves the inspector values in place.
        switch (gameMode)
        {
            case GAMEMODE.EASY:
                bsc.downSpeed = 0;
                bsc.longTime = 10;
                break;
            case GAMEMODE.NORMAL:
                bsc.downSpeed = 3;
                bsc.longTime = 7;
                break;
            case GAMEMODE.HARD:
                bsc.downSpeed = 7;
                bsc.longTime = 3;
                break;
        }
        timeLeft = 100;
        score = 0;
        // This goes through the setter, and 100 is not below the starting 0, so no damage flash
        // plays.
        Hp = 100;

        StartCoroutine(TimeLeftCountDown());//开始倒计时
    }

    /// <summary>
    /// 倒计时 ing
    /// </summary>
    /// <returns></returns>
    IEnumerator TimeLeftCountDown()
    {
        timeLeft = 100;
        // The countdown ticks from Start whether or not started is set, and only the display waits
        // for it. AddTime raises timeLeft and so lengthens this loop.
        while (timeLeft > 0)
        {
            //刷新界面显示
            if (started && FindObjectOfType<UIGame>() != null)
                FindObjectOfType<UIGame>().UpdateTimeLeftShow(Mathf.CeilToInt(timeLeft));
            yield return new WaitForSeconds(1f);
            timeLeft--;
        }
        GameOver();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    void GameOver()
    {
        StopAllCoroutines();
        if (FindObjectOfType<UIGame>() != null)
            FindObjectOfType<UIGame>().GameOverShow();
    }

    /// <summary>
    /// 增加分数
    /// </summary>
    public void AddScore()
    {
        score++;
        //刷新界面显示
        if (FindObjectOfType<UIGame>() != null)
            FindObjectOfType<UIGame>().UpdateScoreShow(score);
    }

    /// <summary>
    /// 增加时间 击中奖励时间
    /// </summary>
    /// <param name="n"></param>
    public void AddTime(float n)
    {
        // Fractions are shown rounded up, so 41.5 seconds left displays as 42.
        timeLeft += n;
        //刷新界面显示
        if (FindObjectOfType<UIGame>() != null)
            FindObjectOfType<UIGame>().UpdateTimeLeftShow(Mathf.CeilToInt(timeLeft));
    }

    public void AddHp(int n)
    {
        if (n < 0)
        {
            if (SwitchSetting.isOpenVibrate)
                Handheld.Vibrate();
            if (SwitchSetting.isOpenBLEVibrate)
                GameFactory.Instance.BLEGunVibrate();
        }
        Hp += n;
        if (hp > 100) hp = 100;
        //刷新界面显示
        if (FindObjectOfType<UIGame>() != null)
            FindObjectOfType<UIGame>().UpdateHpShow(Hp);
    }

}
