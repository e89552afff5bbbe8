/*
 * Runs the UFO launch game as rounds driven by Update and one coroutine. InitData sets counters,
 * panel texts and anchors under the Player object, then Prepare parks a UFO on the start anchor.
 * StartRound lets that UFO fly along the player's forward for one second, after which StartGame
 * removes it and starts a countdown from 3. Update ticks that down once a second, lights the seven
 * energy bars 0.4 s apart and launches a moving UFO from the fire anchor. StartNewRound either
 * shows the result panel after ten launches or restarts the bar fill with no countdown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

namespace BelmeDor
{
    public class UFOGame : SingleClass<UFOGame>
    {
        public UFOGamePanel UFOPanel;
        public Transform UFOPool;
        public GameObject UFOstart;
        private GameObject m_UFOPrefab;
        private Transform PlayerTrans;
        private Transform UFOstartTrans;
        private Transform UFOfireStart;

        /// <summary>
        /// StartCountDown runs the countdown and bar sequence in Update; IsPrepare is true while
        /// the parked UFO waits and while bars fill; FireUFO makes the parked UFO fly.
        /// </summary>
        public bool StartCountDown;
        public bool IsPrepare;
        public bool FireUFO;

        /// <summary>
        /// Counts launched UFOs; StartNewRound ends the level at 10.
        /// </summary>
        public int Round;
        public int Score;
        public int bulletCount;

        private int m_Level;
        private GameObject explosion;
        public bool isStart;



        /// <summary>
        /// Seconds since the last countdown tick or bar lit.
        /// </summary>
        private float timeSec;

        /// <summary>
        /// Index of the next energy bar, 0 to 6.
        /// </summary>
        private int indexEnergy;
        // 根据分数计算
        public int LevelStar
        {
            get{
                int star = 1;
                // Thresholds rise with the level: for level 3, scores up to 4 give one star, 5 to
                // 7 two, 8 or more three.
                if (Score <= m_Level + 1)
                {
                    star = 1;
                }
                if (Score > m_Level + 1 && Score <= m_Level + 4)
                {
                    star = 2;
                }
                if (Score > m_Level + 4)
                {
                    star = 3;
                }
                
                return star;
            }
        }


        public void InitData(int level){

			Debug.LogError("开始UFO 第"+level+"关");
			// GameObject.Find skips the image while it is off (as QuitGame leaves it), so it is reached from its canvas.
			GameObject.Find("ARCanvas").transform.Find("ARCamera/MobileCamImg").gameObject.SetActive(true);
            m_Level = level;
            //Init
            Round = 0;
            Score = 0;
            // Starts at 20 and is shown as "20/20".
            bulletCount = 20;

            //Init Texts
            UFOPanel = UIManager.Instance.GetPanel<UFOGamePanel>(PanelName.UFOGamePanel);
			UFOPanel.TxtRound.text = Round.ToString();
            UFOPanel.TxtBullet.text = bulletCount.ToString()+"/20";
            UFOPanel.TxtScore.text = Score.ToString();

            PlayerTrans = GameObject.Find("Player").transform;
			// Both anchors are found by path under the Player object.
			UFOstartTrans = PlayerTrans.Find("StratGameObj/Rotate");
			UFOfireStart = PlayerTrans.Find("FireGamePos/Rotate");



            UFOPool = GameObject.Find("UFOPool").transform;
			// Load Prefab
			explosion = Resources.Load<GameObject>("Prefabs/Explosion/Explosion"+Random.Range(1, 3));
            m_UFOPrefab = Resources.Load<GameObject>("Prefabs/UFO/UFO");
			
            // Needs the prefab and start anchor loaded above.
            Prepare();

        }

        public void Prepare()
        {
            //Bind T position
            UFOstart = GameObject.Instantiate(m_UFOPrefab,UFOstartTrans);
            // Zeroed so the parked UFO sits exactly on the start anchor.
            UFOstart.transform.localPosition = Vector3.zero;

            IsPrepare = true;
            FireUFO = false;
            isStart = false;
        }

        public void StartRound()
        {
            isStart = true;
            FireUFO = true;
            // One countdown per launch; it clears FireUFO a second later.
            StartCoroutine(StartGame());
        }

        public void FireUFOFormLeft()
        {
            Debug.LogError("发射UFO");
            //Texts Change
            Round++;
            UFOPanel.TxtRound.text = Round.ToString();

            GameObject UFO = Instantiate(m_UFOPrefab,Vector3.zero,Quaternion.identity,UFOPool);
            //BindPosition +rotation
            UFO.transform.position = UFOfireStart.parent.position;
            UFO.transform.localRotation = UFOfireStart.localRotation;
            UFO.transform.GetComponent<UFOroate>().IsMove = true;
        }

        void Start()
        {
            FireUFO = false;
        }



        void Update(){
            if (FireUFO)
            {
                if (UFOstart!=null)
                {
                    // Moves one unit per frame in world space along the player's forward.
                    UFOstart.transform.Translate(PlayerTrans.transform.forward,Space.World);
                }
            }

            if (StartCountDown)
            {
                timeSec += Time.deltaTime;

                // The countdown text is the countdown state and must parse as an integer; above 0
                // it drops once per second, 3 to 2 to 1 to 0 over three seconds.
                if (int.Parse(SingleClass<UFOGame>.Instance.UFOPanel.CountDown.text) > 0)
                {
                    if (timeSec >= 1)
                    {
                        int curTime  = int.Parse(SingleClass<UFOGame>.Instance.UFOPanel.CountDown.text);
                        curTime--;
                        SingleClass<UFOGame>.Instance.UFOPanel.CountDown.text = curTime.ToString();
                        timeSec = 0;
                        if (curTime == 0)
                        {
                            SingleClass<UFOGame>.Instance.UFOPanel.CountDown.gameObject.SetActive(false);
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[6].SetActive(false);
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[5].SetActive(false);
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[4].SetActive(false);
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[3].SetActive(false);
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[2].SetActive(false);
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[1].SetActive(false);
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[0].SetActive(false);
                            // At 0 the countdown and bars are hidden; next frame the text reads 0,
                            // so the bar fill below starts.
                            SingleClass<UFOGame>.Instance.IsPrepare = false;
                        }
                    }
                }
                else
                {
                    if (indexEnergy < 7)
                    {
                        // Bars light 0.4 s apart, so seven take about 2.8 s; after the seventh the
                        // sequence stops, the index resets for the next round and a UFO launches.
                        SingleClass<UFOGame>.Instance.IsPrepare = true;
                        if (timeSec >= 0.4f)
                        {
                            SingleClass<UFOGame>.Instance.UFOPanel.energy[indexEnergy].SetActive(true);
                            indexEnergy++;
                            timeSec = 0;
                        }
                    }
                    else
                    {
                        StartCountDown = false;
                        indexEnergy = 0;
                        SingleClass<UFOGame>.Instance.IsPrepare = false;
                        FireUFOFormLeft();
                    }
                }
            }
        }

        IEnumerator StartGame()
        {
            // The wait gives the parked UFO one second of flight before it is removed.
            yield return new WaitForSeconds(1f);
            if (UFOstart!=null)
            {
                Destroy(UFOstart);
            }
            FireUFO = false;
            SingleClass<UFOGame>.Instance.UFOPanel.CountDown.gameObject.SetActive(true);
            // Setting "3" sends Update into its per-second countdown branch.
            SingleClass<UFOGame>.Instance.UFOPanel.CountDown.text = "3";

            StartCountDown = true;


        }

        public void StartNewRound()
        {
            if (Round >= 10)
            {
                Debug.LogError("jieshu");

                // With at least two stars, stores level + 1 as the highest reached round for the
                // UFO game, for levels below 8.
                if (LevelStar >= 2 && m_Level < 8)
                {
                    GameManager.Instance.SetGameMaxRound(GameName.UFOShoot,m_Level+1);
                }
                
                CompletePopPanel popPanel = UIManager.Instance.ShowPanel<CompletePopPanel>(PanelName.CompletePopPanel);
                popPanel.BtnHome.onClick.AddListener(()=>{
                    UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                    SingleClass<UFOGame>.Instance.QuitGame();
                });
                popPanel.BtnRestart.onClick.AddListener(()=>{
                    UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                    SingleClass<UFOGame>.Instance.ReEnterCurLevel();

                });
                for (int i = 0; i < popPanel.stars.Length; i++)
                {
                    popPanel.stars[i].SetActive(false);
                }
                // Shows the first LevelStar stars (1 to 3) after all were hidden.
                for (int i = 0; i < LevelStar; i++)
                {
                    popPanel.stars[i].SetActive(true);
                }
                popPanel.Score.text = this.Score.ToString();
                //  用户进度处理 解锁或者重来
                if(m_Level >= 8 || LevelStar < 2)
                {
                    // Next is hidden at level 8 or above, or with fewer than two stars.
                    popPanel.BtnNext.gameObject.SetActive(false);
                }else
                {
                    popPanel.BtnNext.gameObject.SetActive(true);
                    popPanel.BtnNext.onClick.AddListener(()=>{
                        UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                        SingleClass<UFOGame>.Instance.EnterNextLevel();
                    });
                }
            }
            else
            {
                // Setting "0" skips the three-second countdown, so later rounds go straight to the
                // bar fill and launch.
                UFOGame.Instance.UFOPanel.CountDown.text = "0";
                UFOGame.Instance.UFOPanel.energy[6].SetActive(false);
                UFOGame.Instance.UFOPanel.energy[5].SetActive(false);
                UFOGame.Instance.UFOPanel.energy[4].SetActive(false);
                UFOGame.Instance.UFOPanel.energy[3].SetActive(false);
                UFOGame.Instance.UFOPanel.energy[2].SetActive(false);
                UFOGame.Instance.UFOPanel.energy[1].SetActive(false);
                UFOGame.Instance.UFOPanel.energy[0].SetActive(false);
                StartCountDown = true;
            }

        }

        public void OnHitted(GameObject obj)
        {
            // Each call spawns an explosion at the hit object and adds one point.
            Instantiate(explosion,obj.transform.position,Quaternion.identity);
            Score++;
            UFOPanel.TxtScore.text = Score.ToString();
        }

        public void ReEnterCurLevel()
        {
            GameManager.Instance.QuitGame(GameName.UFOShoot);
            GameManager.Instance.EnterGame(GameName.UFOShoot,m_Level);
        }
        public void EnterNextLevel()
        {
            GameManager.Instance.QuitGame(GameName.UFOShoot);
            GameManager.Instance.EnterGame(GameName.UFOShoot,m_Level+1);
        }

        //Exit
        public void QuitGame()
        {
            // Acts only while the UFO game is current.
            if (GameManager.Instance.CurrentGame != GameName.UFOShoot)
            {
                return;
            }
			GameObject.Find("ARCanvas/ARCamera/MobileCamImg").gameObject.SetActive(false);
			UIManager.Instance.Close<UFOGamePanel>(PanelName.UFOGamePanel);
            GameManager.Instance.EnterMenu();

            SceneManager.UnloadSceneAsync("UFOGame");
            // Destroys its own object; Unity's null check then reports the singleton as null, so
            // the next Instance access builds a new one.
            Destroy(this.gameObject);
        }

    }

}
