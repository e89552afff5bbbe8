/*
 * Plain data holder for one enemy, built around its GameObject. Both constructors attach an
 * EnemyAI to that object and pass it this instance, so the AI reads HP, Speed, muzzles and bullet
 * pools from here. The second constructor also sets HP and Speed, forwards the hit and death
 * callbacks and can add a ShootMark child. InitWeapen must run before the AI shoots. It finds the
 * muzzle children, fetches one pool transform per bullet kind from GameManager, and loads the
 * bullet prefabs and sounds from Resources by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeDor {
    public class Enemy 
    {
        public GameObject Go;
        public Transform transform;
        public int MAXhp = 5;
        /// <summary>
        /// The second constructor sets HP but not MAXhp, so the health bar in EnemyAI still divides
        /// by 5. With hp 10, the first hit leaves 9 and the bar width is 9/5*500 = 900.
        /// </summary>
        public int HP = 5;
        public float Speed = 0.3f;
        public float ShootDistance = 20;
        public float ShootGap = 0.3f;
        public ShootMark Mark;
        public EnemyAI AI;
        public Transform[] Muzzle;
        public Transform[] BulletPool;
        public GameObject[] Bullet;
        public Dictionary<int, List<GameObject>> BulletsInPool = new Dictionary<int, List<GameObject>>();
        public AudioClip[] ShootSound;
        public int BulletIdx = 0;

        public Enemy(GameObject go)
        {
            Go = go;
            transform = go.transform;
            AI = Go.AddComponent<EnemyAI>();
            AI.Init(this);
        }

        public Enemy(GameObject go, int hp, float speed, bool addShootMark = false, Action<GameObject> onHitted = null, Action<GameObject> onDead = null)
        {
            Go = go;
            transform = go.transform;
            HP = hp;
            Speed = speed;
            AI = Go.AddComponent<EnemyAI>();
            AI.Init(this, onHitted, onDead);

            // Mark is still null inside a constructor, so a ShootMark is added exactly when
            // addShootMark is true.
            if (addShootMark && Mark == null)
            {
                Mark = AddShootMark();
            }
            else if (Mark != null)
            {
                GameObject.Destroy(Mark.gameObject);
            }
        }

        //初始化bullet的种类
        public void InitWeapen(int type)
        {
            string bulletName = string.Empty;
            int muzzleNum = 0;
            int bulletNum = 0;
            // Only type 1 is handled: two muzzles and one bullet kind named EnemyBullet. Any other
            // type keeps the empty name and zero counts, which leaves all arrays empty.
            switch (type)
            {
                case 1:
                    bulletName = "EnemyBullet";
                    muzzleNum = 2;
                    bulletNum = 1;
                    BulletIdx = 0;
                    ShootGap = 0.3f;
                    break;
                default:
                    break;
            }
            initWeapen(bulletName, muzzleNum, bulletNum);
        }

        //初始化武器
        private void initWeapen(string bulletName, int muzzleNum, int bulletNum)
        {
            Muzzle = new Transform[muzzleNum];
            for (int i = 0; i < muzzleNum; i++)
            {
                Muzzle[i] = transform.Find("Muzzle" + i);
            }
            BulletPool = new Transform[bulletNum];
            Bullet = new GameObject[bulletNum];
            ShootSound = new AudioClip[bulletNum];
            for (int i = 0; i < bulletNum; i++)
            {
                // The names are built from bulletName and the index. Type 1 asks for pool
                // "EnemyBulletPool0", prefab "Prefabs/Bullets/EnemyBullet0" and sound
                // "Sound/EnemyBullet0".
                BulletPool[i] = GameManager.Instance.GetPool(bulletName + "Pool" + i);
                Bullet[i] = Resources.Load<GameObject>("Prefabs/Bullets/" + bulletName + i);
                ShootSound[i] = Resources.Load<AudioClip>("Sound/" + bulletName + i);
                // Dictionary.Add throws when the key already exists, so InitWeapen can run only
                // once per Enemy.
                BulletsInPool.Add(i, new List<GameObject>());
            }
        }

        /// <summary>
        /// Places the mark prefab at the enemy's origin as a child. It needs a GameObject named
        /// "Player" with a Camera, or the GetComponent result is null and Cam stays unset.
        /// </summary>
        private ShootMark AddShootMark()
        {
            var prefab = Resources.Load<GameObject>("prefabs/ShootMark");
            var mark = MonoBehaviour.Instantiate(prefab);
            mark.transform.SetParent(transform);
            mark.transform.localPosition = Vector3.zero;
            var shootMark = mark.AddComponent<ShootMark>();
            shootMark.Cam = GameObject.Find("Player").GetComponent<Camera>();
            return shootMark;
        }
    }
}
