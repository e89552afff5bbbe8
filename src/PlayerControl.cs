/*
 * Holds the player's health, ammunition and attack, keeps their UI up to date, and handles firing,
 * reloading, damage and game over. Update starts SpawnBullet on the middle mouse button or the
 * Bluetooth button. SpawnBullet fires one bullet and calls BulletControl, which starts
 * ReloadBullet when the magazine runs out. Enemies call Damege, AddAttack and AddBullet, and the
 * static instance lets the wave controller disable this component on victory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelmeDor;

/// <summary>
/// 游戏中 玩家所有控制 
/// </summary>
public class PlayerControl : MonoBehaviour {

	public int PlayerHealth = 100; //玩家血量
	public int BulletNum = 30;  //弹药数量
	public int Attack = 3;  //攻击力
	public float ReloadTime = 2;    //换弹时间

    private bool IsHaveBullet = true;
    private bool IsHurt;
    private bool IsDead;
    private float BulletWaitTime = 3;  //射击后冷却时间
    private int MaxBullet;  //最大弹药数
    private bool ShootBullet;
    public RectTransform zhunxin;   //准心
	public Text HPText;         //血量text
    public Image HPImage;       //血量进度条
    public Text BulletText;     //弹药量text
    public Transform SpawnBulletPos;  //子弹生成点
    public GameObject Bullet;   //子弹
	public Transform linerStartPos;		//激光枪位置
    public Animator _Animator;      //枪的动画
    public Text AttackText;     //攻击力
    public Image HurtEffect;        //受伤效果图
    public GameObject GameOverPlane;    //游戏结束UI
    public Text Txt_AddBulletOrAtk;
    public GameObject laser;

    /// <summary>
    /// Set in Awake and overwritten by each new instance; the wave controller uses it to disable
    /// the player on victory.
    /// </summary>
    public static PlayerControl instance = null;
    void Awake()
    {
        instance = this;
    }
	void Start () {
        // The starting magazine size becomes the refill amount for every reload.
        MaxBullet = BulletNum;

        AttackText.text = Attack.ToString();
		HPText.text = PlayerHealth.ToString ();
		BulletText.text = BulletNum.ToString ();
        kernel.AudioManager.SetAudioEffectVolumns(1);
	}
    /// <summary>
	/// 增加攻击力
    /// </summary>
    public void AddAttack()
    {
        // Integer Random.Range excludes the maximum, so each bonus is 1 to 4.
        int gain = Random.Range(1, 5);
        //攻击力随机增加
        Attack += gain;
        AttackText.text = Attack.ToString();
		StartCoroutine (AddTitle (LocalizationManager.GetInstance.GetValue("Attackadd") + gain));
    }

    /// <summary>
    /// 玩家收到伤害  红色屏幕
    /// </summary>
    IEnumerator Hurt()
    {
        HurtEffect.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        HurtEffect.gameObject.SetActive(false);
        IsHurt = false;
    }

	IEnumerator AddTitle(string title)
	{
		Txt_AddBulletOrAtk.text = title;
		yield return new WaitForSeconds(1);
		Txt_AddBulletOrAtk.text = string.Empty;
	}

    /// <summary>
    /// 增加最大子弹
    /// </summary>
    public void AddBullet()
    {
        int gain = Random.Range(1, 5);
        // Only the capacity grows; the current count changes at the next reload, when BulletNum is
        // refilled to MaxBullet.
        MaxBullet += gain;
        StartCoroutine(AddTitle(LocalizationManager.GetInstance.GetValue("Bulletsadd") + gain.ToString()));
    }

    /// <summary>
    /// 角色受伤
    /// </summary>
    /// <param name="attack"></param>
    public void Damege(int attack)
    {
		if (IsDead) {
			return;
		}
        PlayerHealth = PlayerHealth - attack;
        if(SwitchSetting.isOpenVibrate)
            Handheld.Vibrate();
        if(SwitchSetting.isOpenBLEVibrate)
            GameFactory.Instance.BLEGunVibrate();//手柄震动
		// Health stays within 0 to 100, so the bar fill below is 0 to 1; for example, 5 health hit
		// for 8 gives -3, which is clamped to 0 and ends the game.
		PlayerHealth = Mathf.Clamp (PlayerHealth, 0, 100);
        HPText.text = PlayerHealth.ToString();
        HPImage.fillAmount = PlayerHealth / 100f;
		if (PlayerHealth > 0) {
			// IsHurt keeps the red overlay from restarting while its one-second display runs.
			if (!IsHurt)
			{
				StartCoroutine(Hurt());
				IsHurt = true;
			}
			//受伤音效
			if (!kernel.AudioManager.AudioSource_AudioEffectB.isPlaying)
				kernel.AudioManager.PlayAudioEffectB("受伤");
		} else {
			kernel.AudioManager.PlayAudioEffectB("失败");
            //解锁鼠标
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
			// With IsDead set, later hits are ignored and Update stops relocking the cursor, so
			// the game-over panel can be clicked.
			IsDead = true;
            GameOverPlane.SetActive(true);
		}
    }

    /// <summary>
    /// 子弹  减少
    /// </summary>
    void BulletControl()
    {
        // 枪的动画
        _Animator.SetTrigger("Fire");
        BulletNum--;
        BulletText.text = BulletNum.ToString();
        // IsHaveBullet lets only one reload start and blocks firing in Update until the reload
        // finishes.
        if (BulletNum<= 0 && IsHaveBullet)
        {
            IsHaveBullet = false;              
            StartCoroutine(ReloadBullet());     // 调用换子弹
        }
    }

    // 换子弹
    IEnumerator ReloadBullet()
    {
        _Animator.SetTrigger("Reload");
        kernel.AudioManager.PlayAudioEffectA("装子弹的声音");
        yield return new WaitForSeconds(ReloadTime);
        IsHaveBullet = true;
        BulletNum = MaxBullet;
        BulletText.text = BulletNum.ToString();
    }
    
    void Update () {
        if (IsDead)
            return;
        //锁定鼠标
        Cursor.lockState = CursorLockMode.Locked;
		// The laser object is switched off on every frame while the player is alive.
		laser.SetActive (false);
        if (IsHaveBullet)
        {
			if (Input.GetMouseButton (2) || BluetoothManager.Instance.OnButton ()) {
				
				// ShootBullet stays true for the 0.3-second wait in SpawnBullet, so holding the
				// button fires at most one shot every 0.3 seconds.
				if (!ShootBullet) {
					StartCoroutine ("SpawnBullet");
					ShootBullet = true;
				}
			}


        }
    }


    IEnumerator SpawnBullet()
    {
        Instantiate(Bullet, SpawnBulletPos.position, SpawnBulletPos.rotation); //射出子弹
        kernel.AudioManager.PlayAudioEffectA("激光枪");
        BulletControl();
        yield return new WaitForSeconds(0.3f);
        ShootBullet = false;
    }
    public void ClickToAgain()
    {
        GameAdapter.currentGameInstance.restartGame();
    }
    public void ClickToExit()
    {
        GameAdapter.currentGameInstance.leaveGame();
    }
}
