/*
 * Fires the player's gun for whichever game GameManager reports as current, and routes bullet
 * count and HP to that game's singleton. Start picks a bullet type per game and loads its prefab,
 * sound and pool. Each frame, Update reads the fire button from Bluetooth or the middle mouse
 * button, and Shoot reuses an inactive pooled bullet or instantiates one, then charges a bullet
 * and a cooldown. A bullet count of -999 means no limit, which alien shooting and unlisted games
 * report. Enemy bullets hitting the trigger cost HP, which only jet war stores.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelmeDor
{
    public class Player : MonoBehaviour
    {
        Transform[] m_Muzzle;
        public bool Shooting;
        private float m_CoolTime;
        private Transform[] m_BulletPool;
        private GameObject[] m_Bullet;
        private AudioClip[] m_ShootSound;

        private int m_BulletIdx;

        private Dictionary<int, List<GameObject>> m_BulletsInPool = new Dictionary<int, List<GameObject>>();

        /// <summary>
        /// This reads and writes through the current game's singleton, and setting it also
        /// refreshes that game's bullet text, shown as count/20 in the UFO game. -999 marks games
        /// with no bullet limit, and the setter ignores those games.
        /// </summary>
        private int m_BulletNum
        {
            get
            {
                switch(GameManager.Instance.CurrentGame)
                {
                    case GameName.FishCapture: return SingleClass<FishGame>.Instance.BulletNum;
                    case GameName.JetWar: return SingleClass<JetGame>.Instance.BulletNum;
                    case GameName.AlientShoot: return -999;
                    case GameName.UFOShoot: return SingleClass<UFOGame>.Instance.bulletCount;
                    default: return -999;
                }
            }
            set {
                switch (GameManager.Instance.CurrentGame)
                {
                    case GameName.FishCapture: 
                        SingleClass<FishGame>.Instance.BulletNum = value;
                        SingleClass<FishGame>.Instance.FishPanel.TxtBulletNum.text = string.Empty + value;
                        break;
                    case GameName.JetWar:
                        SingleClass<JetGame>.Instance.JetPanel.TxtBulletNum.text = string.Empty + value;
                        SingleClass<JetGame>.Instance.BulletNum = value;
                        break;
                    case GameName.AlientShoot:
                        break;
                    case GameName.UFOShoot:
                        SingleClass<UFOGame>.Instance.bulletCount = value;
                        SingleClass<UFOGame>.Instance.UFOPanel.TxtBullet.text = value + "/20";
                        break;
                }
            }
        }


        private float m_ShootGap = 0.3f;

        public int m_CurHp = 1;
        /// <summary>
        /// Only jet war keeps HP; other games read -1 and their writes are dropped. A write updates
        /// the HP bar fill, so 3 of 5 HP gives 0.6.
        /// </summary>
        private int m_HP {
            get {
                switch(GameManager.Instance.CurrentGame)
                {
                    case GameName.FishCapture:break;
                    case GameName.JetWar: return m_CurHp;
                    case GameName.AlientShoot:break;
                }
                return -1;
            }
            set
            {
                switch(GameManager.Instance.CurrentGame)
                {
                    case GameName.FishCapture:break;
                    case GameName.JetWar: 
                        m_CurHp = value;
                        SingleClass<JetGame>.Instance.JetPanel.HpSlider.fillAmount = (float)m_CurHp / SingleClass<JetGame>.Instance.PlayerHp;
                        break;
                    case GameName.AlientShoot:break;
                }
            }
        }

        // Use this for initialization
        void Start ()
        {
            InitPlayer();
        }

        void InitPlayer()
        {
            //初始化份数据
            if(GameManager.Instance.CurrentGame == GameName.JetWar)
            {
                // Jet war starts at the game's PlayerHp, while other games keep m_CurHp at 1.
                m_CurHp = SingleClass<JetGame>.Instance.PlayerHp;
            }

            switchGun();
        }

        /// <summary>
        /// Games not listed here get zero muzzles and zero bullet types, so Shoot fires nothing.
        /// </summary>
        void switchGun()
        {
            string bulletName = string.Empty;
            int muzzleNum = 0;
            int bulletNum = 0;

            switch (GameManager.Instance.CurrentGame)
            {
                case GameName.FishCapture: bulletName = "FishBullet"; muzzleNum = 1; bulletNum = 1;m_BulletIdx = 0; m_ShootGap = 0.3f;break;
                case GameName.JetWar:bulletName = "JetBullet"; muzzleNum = 1; bulletNum = 1;m_BulletIdx = 0; m_ShootGap = 0.1f;break;
                case GameName.UFOShoot:bulletName = "UFOBullet"; muzzleNum = 1; bulletNum = 1;m_BulletIdx = 0; m_ShootGap = 0.1f;break;
            }

            initGun(bulletName, muzzleNum, bulletNum);
        }

        void initGun(string bulletName, int muzzleNum,int bulletNum)
        {
            // Muzzles are children named Muzzle0, Muzzle1 and so on. Shoot picks one by bullet
            // index, so there must be at least as many muzzles as bullet types in use.
            m_Muzzle = new Transform[muzzleNum];
            for (int i = 0; i < muzzleNum; i++)
            {
                m_Muzzle[i] = transform.Find("Muzzle" + i);
            }

            m_BulletPool = new Transform[bulletNum];
            m_Bullet = new GameObject[bulletNum];
            m_ShootSound = new AudioClip[bulletNum];
            for (int bulletIdx = 0;bulletIdx < bulletNum;bulletIdx++)
            {
                // Assets follow the bullet name and index: FishBullet with index 0 uses pool
                // FishBulletPool0, prefab Prefabs/Bullets/FishBullet0 and sound Sound/FishBullet0.
                Transform bulletPool = GameManager.Instance.GetPool(bulletName + "Pool" + bulletIdx);
                m_BulletPool[bulletIdx] = bulletPool;

                m_Bullet[bulletIdx] = Resources.Load<GameObject>("Prefabs/Bullets/" + bulletName + bulletIdx);

                m_ShootSound[bulletIdx] = Resources.Load<AudioClip>("Sound/" + bulletName + bulletIdx);

                // Dictionary.Add throws on a repeated key, so initGun can run only once per
                // Player. Bullets already parented to the pool are listed so Shoot can reuse them.
                m_BulletsInPool.Add(bulletIdx,new List<GameObject>());
                foreach (Transform tran in bulletPool)
                {
                    m_BulletsInPool[bulletIdx].Add(tran.gameObject);
                }
            }
        }

        void Update ()
        {
            if (GameManager.Instance.IsTest) { WinController(); }
            // A held button keeps Shooting true, but the fish game also demands a fresh press in
            // Shoot.
            Shooting = (BluetoothManager.Instance.OnButton() || BluetoothManager.Instance.OnButtonDown() || Input.GetMouseButton(2));
            Shoot();
        }
        //射击
        void Shoot()
        {
            // The cooldown counts down by frame time and is topped up with += after a shot, so any
            // overshoot carries over. With a 0.1 s gap, a cooldown at -0.02 when firing becomes
            // 0.08.
            if (m_CoolTime > 0)
            {
                m_CoolTime -= Time.deltaTime;
                return;
            }

            if (m_BulletNum != -999 && m_BulletNum <= 0) { return; }

            if (!Shooting || m_Bullet.Length == 0) { return; }

            // Fish capture fires once per press, so a held button alone does not shoot.
            if(GameManager.Instance.CurrentGame == GameName.FishCapture && (!BluetoothManager.Instance.OnButtonDown() && !Input.GetMouseButtonDown(2))) { return; }
            
            if(GameManager.Instance.CurrentGame == GameName.UFOShoot)
            {
                // In the UFO game, a press during preparation starts the round instead of firing.
                // Once the round has started but is still preparing, presses are ignored.
                if (SingleClass<UFOGame>.Instance.IsPrepare && !SingleClass<UFOGame>.Instance.isStart)
                {
                    SingleClass<UFOGame>.Instance.StartRound();
                    return;
                }
                else if (SingleClass<UFOGame>.Instance.IsPrepare)
                {
                    return;
                }
            }

            GameObject bulletGo = null;
            // The loop has no break, so the last inactive bullet in the list is taken. If none is
            // free, the pool grows by one instance.
            for (int i = 0; i < m_BulletsInPool[m_BulletIdx].Count; i++)
            {
                if (!m_BulletsInPool[m_BulletIdx][i].activeSelf)
                {
                    bulletGo = m_BulletsInPool[m_BulletIdx][i];
                }
            }

            if(bulletGo == null)
            {
                bulletGo = GameObject.Instantiate(m_Bullet[m_BulletIdx], m_BulletPool[m_BulletIdx]);
                m_BulletsInPool[m_BulletIdx].Add(bulletGo);
            }

            bulletGo.GetComponent<Bullet>().Shoot(m_Muzzle[m_BulletIdx], null);
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(m_ShootSound[m_BulletIdx]);

            // Unlimited games skip the decrement. Other games spend one bullet per shot through
            // the property setter, which also updates the UI.
            if (m_BulletNum != -999) { m_BulletNum--; }
            m_CoolTime += m_ShootGap;
        }

        void OnDestroy()
        {
            // This destroys every bullet left under the pools, including those that were already
            // there when initGun ran.
            for (int bulletIdx = 0; bulletIdx < m_BulletPool.Length; bulletIdx++)
            {
                foreach (Transform clone in m_BulletPool[bulletIdx])
                {
                    if (clone != null) GameObject.Destroy(clone.gameObject);
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if(other.gameObject.tag == Tags.EnemyBullet.ToString())
            {
                // The HP decrement only takes effect in jet war, but the shake plays in every
                // game.
                m_HP--;
                iTween.ShakePosition(this.gameObject, Vector3.one * 0.6f, 0.4f);
            }
        }

        #region test-mode mouse look
        public float sensitivityX = 10F;
        public float sensitivityY = 10F;

        public float minimumY = -60F;
        public float maximumY = 60F;


        float rotationY = 0F;

        /// <summary>
        /// This is test-mode mouse look. Yaw builds on the current angle, while pitch is kept in
        /// rotationY, clamped to minimumY..maximumY (by default -60 to 60 degrees), and applied
        /// negated.
        /// </summary>
        void WinController()
        {
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        #endregion
    }
}
