/*
 * Runs one level of the fish-capture game. InitData sets the level's time, bullet and spawn-gap
 * budgets, loads sixteen fish prefabs and seeds ten fish; Update then counts down, spawns more
 * fish on a timer and shows the completion panel at zero. Fish are pooled: createFish reactivates
 * an inactive fish or instantiates one, and each fish's OnDead handler lowers activeCount, adds
 * 100 to GameScore and leaves a score object. The Player script spends BulletNum through this
 * singleton. Retry and next level go through GameManager with m_Level or m_Level + 1, while
 * QuitGame tears everything down and returns to the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace BelmeDor
{
    public class FishGame : SingleClass<FishGame>
    {
        /// <summary>
        /// This stays -1 until InitData runs, and Update does nothing while it is negative.
        /// </summary>
        int m_Level = -1;

        public int Time;
        public int BulletNum;
        public int GameScore;
        public FishGamePanel FishPanel;
        /// <summary>
        /// This is the number of seconds between spawns in Update, and it grows with the level.
        /// </summary>
        float m_CreateGap = -1;

        bool m_Start;

        Transform PlayerTrans;
        Transform m_FishPool;
        /// <summary>
        /// This counts the fish alive: createFish adds one per call and each fish's OnDead handler
        /// removes one. Update stops spawning while it is above 25.
        /// </summary>
        int activeCount;

        List<Enemy> m_Fishes = new List<Enemy>();    //存储预先创建的 鱼
        /// <summary>
        /// A field initialiser may use the const declared below it, so this array always has 16
        /// slots.
        /// </summary>
        GameObject[] m_FishPrefabs = new GameObject[m_FishTypeNum];   //存储 各个种类的 鱼 的预设体

        const int m_FishTypeNum = 16;         //定义好的 鱼 的类型数量

        Transform m_ScorePool;
        List<GameObject> m_Scores = new List<GameObject>();

        /// <summary>
        /// This is the score target for the level: level 1 needs 800 and level 5 needs 1600.
        /// </summary>
        public int LevelScore //需要达到的分数
        {
            get
            {
                return 600 + m_Level * 200;
            }
        }

        /// <summary>
        /// Two stars start at LevelScore and three at 1.5 times it. At level 1 (target 800), 799
        /// gives one star, 800 gives two and 1200 gives three, because the second test overrides
        /// the first at the boundary.
        /// </summary>
        public int LevelStar //关卡获得的星
        {
            get
            {
                int star = 1;
                if (GameScore >= LevelScore && GameScore <= 1.5f * LevelScore)
                {
                    star = 2;
                }
                if (GameScore >= 1.5f * LevelScore)
                {
                    star = 3;
                }
                return star;
            }
        }

        // Use this for initialization
        public void InitData(int level)
        {
            m_Level = level;

            GameScore = 0;
            // The budgets change with the level: level 1 gets 180 s, 1000 bullets and a 3 s spawn
            // gap, while level 5 gets 140 s, 800 bullets and 5 s.
            Time = 180 - (m_Level - 1) * 10;
            BulletNum = 1000 - (m_Level - 1) * 50;
            m_CreateGap = 3f + (m_Level - 1) * 0.5f;

            FishPanel = UIManager.Instance.GetPanel<FishGamePanel>(PanelName.FishGamePanel);
            FishPanel.TxtScore.text = string.Empty + GameScore;
            FishPanel.TxtTime.text = string.Empty + Time;
            FishPanel.TxtBulletNum.text = string.Empty + BulletNum;
            GameObject.Find("ARCanvas").transform.Find("ARCamera/MobileCamImg").gameObject.SetActive(true);


            m_ScorePool = GameManager.Instance.CreatePool("Scores", false);
            m_FishPool = GameManager.Instance.CreatePool("Fishes", false);
            PlayerTrans = GameObject.Find("Player").transform;
            // Types run from 0 to 15 while prefabs are named Fish1 to Fish16, so type i loads
            // Fish(i+1).
            for (int i = 0; i < m_FishTypeNum; i++)
            {
                m_FishPrefabs[i] = Resources.Load<GameObject>("Prefabs/Fishes/Fish" + (i + 1));
            }

            createFishes();
            m_Start = true;
        }
        
        //在场景中创建 鱼 只
        void createFishes()
        {
            // This seeds ten fish. After each one, every fish listed so far draws a new movement:
            // about 80% get SwitchToMoveAround with a random direction flag, and the rest get
            // SwitchToMoveRandom with 20.
            for (int i = 0, num = 10; i < num; i++)
            {
                int fishType = UnityEngine.Random.Range(0, m_FishTypeNum);
                Enemy fish = createFish(fishType);
                randomFishData(fish);
                for (int j = 0; j < m_Fishes.Count; j++)
                {
                    if (UnityEngine.Random.Range(0f, 1f) >= 0.2f)
                    {
                        m_Fishes[j].AI.SwitchToMoveAround(PlayerTrans.position, UnityEngine.Random.Range(0, 2) > 0);
                    }
                    else
                    {
                        m_Fishes[j].AI.SwitchToMoveRandom(PlayerTrans.position, 20, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses an inactive fish of the same type if one exists; otherwise it instantiates one in
        /// the fish pool. Every call counts one more active fish, and the list never holds the same
        /// fish twice nor gives a reused fish its handlers again.
        /// </summary>
        Enemy createFish(int fishType)
        {
            Enemy fish = null;

            //找可以用的
            for (int i = 0; i < m_Fishes.Count; i++)
            {
                if (!m_Fishes[i].Go.activeSelf && m_Fishes[i].Go.name == "Fish" + (fishType + 1))
                {
                    fish = m_Fishes[i];
                    fish.Go.SetActive(true);
                }
            }

            if (fish == null)
            {
                GameObject go = GameObject.Instantiate(m_FishPrefabs[fishType], m_FishPool);
                fish = new Enemy(go);
            }

            //set AI
            AudioClip hitClip = Resources.Load<AudioClip>("Sound/HitFish");
            // On a hit, the fish gets a scale punch and the hit sound plays through the player's
            // AudioSource.
            System.Action<GameObject> fishHit = (go) =>{
                iTween.PunchScale(go, Vector3.one * 0.5f, 1);
                PlayerTrans.GetComponent<AudioSource>().PlayOneShot(hitClip);
            };

            var scorePre = Resources.Load<GameObject>("Prefabs/Explosion/Score");
            // On death there is one fewer active fish, 100 more points and a refreshed score text.
            // A score prefab is left at the fish's position and tracked in m_Scores so QuitGame
            // can destroy it.
            System.Action<GameObject> fishDead = (go) =>{
                activeCount--;
                GameScore += 100;
                FishPanel.TxtScore.text = string.Empty + GameScore;
                GameObject score = GameObject.Instantiate(scorePre, go.transform.position, Quaternion.identity);
                score.transform.SetParent(m_ScorePool);
                m_Scores.Add(score);
            };
            activeCount++;
            if (!m_Fishes.Contains(fish))
            {
                fish.AI.OnHitted += fishHit;
                fish.AI.OnDead += fishDead;
                m_Fishes.Add(fish);
            }

            return fish;
        }

        void randomFishData(Enemy fish)
        {
            // HP is 3 to 9, because the integer Random.Range excludes its upper bound. Speed is a
            // float between 0.006 and 0.02.
            int fishHP = UnityEngine.Random.Range(3, 10);
            float fishSpeed = UnityEngine.Random.Range(0.006f, 0.02f);
            Vector3 fishLoc = Vector3.zero;
            // This is rejection sampling in a 20-unit cube, and the zero start forces at least one
            // draw. A point is kept only if it is at least 2 units from the centre and within 4
            // units vertically; for example, (1, 0, 1) is rejected for being about 1.41 away. The
            // result is then offset by the player's position.
            while (fishLoc.magnitude < 2 || fishLoc.y > 4 || fishLoc.y < -4)
            {
                fishLoc = new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)); ;
            }
            fishLoc = fishLoc + PlayerTrans.position;

            fish.transform.position = fishLoc;
            fish.HP = fishHP;
            fish.Speed = fishSpeed;
        }

        public void QuitGame()
        {
            // This returns early unless fish capture is the current game, so a call made after
            // switching games changes nothing.
            if (GameManager.Instance.CurrentGame != GameName.FishCapture) return;
            m_Start = false;
            for (int i = 0; i < m_Scores.Count; i++)
            {
                GameObject.Destroy(m_Scores[i]);
            }
            for (int i = 0; i < m_Fishes.Count; i++)
            {
                GameObject.Destroy(m_Fishes[i].Go);
            }
            // The list is emptied after destroying, so a later InitData starts with no pooled
            // fish.
            m_Fishes.Clear();
            DestroyGame();
            GameObject.Find("ARCanvas/ARCamera/MobileCamImg").gameObject.SetActive(false);
            SceneManager.UnloadSceneAsync("FishGame");
            UIManager.Instance.Close<FishGamePanel>(PanelName.FishGamePanel);
            GameManager.Instance.EnterMenu();
        }
        
        float timeCount = 0;
        float bornGapCount = 0;
        
        // Update is called once per frame
        void Update ()
        {
            if (!m_Start || m_Level < 0) { return; }

            // Both counters add frame time: timeCount drives the countdown and bornGapCount drives
            // the spawns.
            timeCount += UnityEngine.Time.deltaTime;
            bornGapCount += UnityEngine.Time.deltaTime;

            int timeCountDown = Time - (int)timeCount;
            FishPanel.TxtTime.text = string.Empty + timeCountDown;

            // Spawning pauses while more than 25 fish are active. Subtracting the gap rather than
            // zeroing keeps the overshoot: with a 3 s gap, 3.2 s leaves 0.2 s toward the next
            // spawn.
            if (activeCount <= 25 && bornGapCount > m_CreateGap)
            {
                if (bornGapCount > m_CreateGap) { bornGapCount -=m_CreateGap; }

                int fishType = UnityEngine.Random.Range(0, m_FishTypeNum);
                Enemy fish = createFish(fishType);
                randomFishData(fish);
                // Spawned fish split about 70% around the player and 30% random, unlike the 80/20
                // split used at seeding.
                if (UnityEngine.Random.Range(0f, 1f) >= 0.3f)
                {
                    fish.AI.SwitchToMoveAround(PlayerTrans.position, UnityEngine.Random.Range(0, 2) > 0);
                }
                else
                {
                    fish.AI.SwitchToMoveRandom(PlayerTrans.position, 20, false);
                }
            }

            // m_Start is cleared first so this block runs only once per level.
            if (timeCountDown <= 0)
            {
                m_Start = false;
                // Two or more stars unlock the next level, up to level 8. The same test decides
                // whether the Next button is shown below.
                if (LevelStar >= 2 && m_Level < 8)
                {
                    GameManager.Instance.SetGameMaxRound(GameName.FishCapture, m_Level + 1);
                }
                CompletePopPanel popPanel = UIManager.Instance.ShowPanel<CompletePopPanel>(PanelName.CompletePopPanel);
                popPanel.BtnHome.onClick.AddListener(
                    () =>
                    {
                        UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                        SingleClass<FishGame>.Instance.QuitGame();
                    });
                popPanel.BtnRestart.onClick.AddListener(
                    () =>
                    {
                        UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                        SingleClass<FishGame>.Instance.ReEnterCurLevel();
                    });

                if (m_Level < 8 && LevelStar >= 2)
                {
                    popPanel.BtnNext.gameObject.SetActive(true);
                    popPanel.BtnNext.onClick.AddListener(
                    () =>
                    {
                        UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                        SingleClass<FishGame>.Instance.EnterNextLevel();
                    });
                }
                else
                {
                    popPanel.BtnNext.gameObject.SetActive(false);
                }

                // All stars are hidden before LevelStar of them are shown, so stars needs at least
                // three entries.
                for (int i = 0; i < popPanel.stars.Length; i++)
                {
                    popPanel.stars[i].SetActive(false);
                }
                for (int i = 0; i < LevelStar; i++)
                {
                    popPanel.stars[i].SetActive(true);
                }
                popPanel.Score.text = GameScore.ToString();
            }
        }

        //重玩本关
        public void ReEnterCurLevel()
        {
            // m_Level still holds the finished level here, so the same level is entered again.
            GameManager.Instance.QuitGame(GameName.FishCapture);
            GameManager.Instance.EnterGame(GameName.FishCapture, m_Level);
        }

        //玩下一关
        public void EnterNextLevel()
        {
            GameManager.Instance.QuitGame(GameName.FishCapture);
            // Next is only offered below level 8 with two stars, so this enters at most level 8.
            GameManager.Instance.EnterGame(GameName.FishCapture, m_Level + 1);
        }

    }
}
