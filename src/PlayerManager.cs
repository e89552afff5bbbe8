/*
 * Drives the player: it turns held fire input into firing events, shots and ammo use, plays the
 * gun sound, shakes the view and reports health and ammo through static events. Update watches the
 * middle mouse button or the Bluetooth button and raises StartFire or EndFire when the input
 * changes, and FixedUpdate calls Fire on each physics step while the input is held. Fire counts
 * steps so that the shooter fires on every third step and every third shot takes one bullet. The
 * PlayAudio coroutine reads the shared firing flag to turn the gun object and its sound on and
 * off. The static Reloading flag stops firing in both update loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelmeDor;

public class PlayerManager : MonoBehaviour
{
    public static event System.Action StartFire;
    public static event System.Action Firing;
    public static event System.Action EndFire;
    public static event System.Action<int> PlayerHealthChange;
    public static event System.Action<int> BulletCountChange;

    public static PlayerManager Instance { get; private set; }
    public static int MaxBulletCount { get; private set; }
    public static bool Reloading { get; set; }

    public int PlayerHp
    {
        get { return playerHp; }
        set
        {
            // Health stays within 0..10 and the event fires on every set; GameManager treats 0 as
            // a loss.
            playerHp = Mathf.Clamp(value, 0, 10);
            PlayerHealthChange?.Invoke(playerHp);
        }
    }

    public int BulletCount
    {
        get { return bulletCount; }
        set
        {
            // Clamped to the starting count, so ammo can never rise above what the level began
            // with.
            bulletCount = Mathf.Clamp(value, 0, MaxBulletCount);
            BulletCountChange?.Invoke(bulletCount);
        }
    }

    [SerializeField]
    private MouseLook mouseLook;

    [SerializeField]
    private Shooter shooter;

    /// <summary>
    /// Flag read by PlayAudio to decide whether the gun object and its sound are on.
    /// </summary>
    private bool firing;
    /// <summary>
    /// Counts physics steps inside a three-shot cycle; Fire resets it.
    /// </summary>
    private int timer;
    /// <summary>
    /// Input state from the previous frame, used to spot a press or a release.
    /// </summary>
    private bool isFiring;
    /// <summary>
    /// Shots fired since a bullet was last taken.
    /// </summary>
    private int shotCount;
    private bool audioPlaying;

    private int playerHp = 10;

    #region 设定项
    [SerializeField]
    [Range(30, 100)]
    private int bulletCount = 1000;
    /// <summary>
    /// Physics steps between shots.
    /// </summary>
    private int fireSpeed = 3;
    private float shakeOffset = 0.0015f;
    #endregion

    private void Awake()
    {
        Instance = this;
        Reloading = false;
        // Reads the serialized bulletCount through the getter; the setter would clamp against
        // MaxBulletCount, which is still 0 at this point.
        MaxBulletCount = BulletCount;
    }

    private void Start()
    {
        MiniMapManager.Instance.AddMiniMap(transform,Camp.Player);
        shooter.gun.SetActive(false);
        StartCoroutine(PlayAudio());
    }

    private void OnDisable()
    {
        firing = false;
        EndFire?.Invoke();
    }

    private void Update()
    {
        bool isInput = Input.GetMouseButton(2) || BluetoothManager.Instance.OnButton();
        if (Reloading)
        {
            firing = false;
            EndFire?.Invoke();
            return;
        }
       // Only a change in input raises an event: a press raises StartFire once and a release
       // raises EndFire once.
       if (isInput && !isFiring)
        {
            StartFire?.Invoke();
            firing = true;
        }
        else if (isFiring && !isInput)
        {
            EndFire?.Invoke();
            firing = false;
        }
        // Stored so the next frame can compare against it.
        isFiring = isInput;
    }

    private void FixedUpdate()
    {       
        // EndFire is raised on every physics step for as long as Reloading stays true.
        if (Reloading)
        {
            firing = false;
            EndFire?.Invoke();
            return;
        }
        if(isFiring) Fire();
    }

    public IEnumerator PlayAudio()
    {
        // One loop plays the gun sound: a second start (ReloadUI's, after a reload) ends at once.
        if (audioPlaying) yield break;
        audioPlaying = true;
        while (true)
        {
            if (firing && !Reloading)
            {
                shooter.gun.SetActive(true);
                firing = true;
                shooter.gun.GetComponent<AudioSource>().Play();
                yield return new WaitForSeconds(Random.Range(0.075f, 0.125f));
            }
            else
            {
                firing = false;
                shooter.gun.SetActive(false);
                yield return new WaitForSeconds(0.01f);
            }
        }
              
    }

    private void Fire()
    {
        firing = true;
        timer++;
        Firing?.Invoke();
        ShakeView();
        // With fireSpeed 3, timer reaches 3, 6 and 9, so shooter.Fire receives 0, 1 and 2 in turn.
        if (timer % fireSpeed == 0)
        {
            shooter.Fire(timer / fireSpeed - 1);           
            shotCount++;
            // Three shots cost one bullet, e.g. nine steps give three shots and take one bullet.
            if (shotCount == 3)
            {
                BulletCount--;
                shotCount = 0;
            }
        }
        // At timer 9, 9 / 3 is 3, which is more than 2, so the cycle starts again from 0; at 7 or
        // 8 the result is 2 and the count goes on.
        if (timer / fireSpeed > 2)
        {
         timer = 0;       
        }
    }

    private void ShakeView()
    {
        float xOffset = Random.Range(-shakeOffset, shakeOffset);
        float yOffset = Random.Range(-shakeOffset, shakeOffset);
        // Each firing step moves the shooter by up to 0.0015 units on x and y from its parent's
        // origin.
        shooter.shooter.localPosition = new Vector3(xOffset, yOffset);
    }

    public void OnDamage()
    {
        if (SwitchSetting.isOpenVibrate)
        {
            Handheld.Vibrate();
        }
        if (SwitchSetting.isOpenBLEVibrate)
        {
            GameFactory.Instance.BLEGunVibrate();
        }
        StartCoroutine(ShakePlayer());
    }

    private IEnumerator ShakePlayer()
    {
        int i = 0;
        float offset = 0.5f;
        // 25 fixed steps of random offsets of up to 0.5 units on each axis, then the player
        // returns to local zero, its resting place under its parent.
        while (i < 25)
        {
            float xOffset = Random.Range(-offset, offset);
            float yOffset = Random.Range(-offset, offset);
            float zOffset = Random.Range(-offset, offset);
            transform.localPosition = new Vector3(xOffset, yOffset, zOffset);
            i++;
            yield return new WaitForFixedUpdate();
        }
        transform.localPosition = Vector3.zero;
    }

    public void StopAllBehavior()
    {
        firing = false;
        EndFire?.Invoke();
        // Disabled, so a trigger still held does not start firing again once the game is lost.
        enabled = false;
    }

    private void OnDestroy()
    {
        // The cursor is unlocked and shown again when the player object is destroyed, for example
        // when the scene changes.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
