/*
 * Runs one level of the jet-shooting game. InitData derives the level's timer, ammo and spawn gap,
 * binds the panel and player, loads the three jet prefabs and creates the first jets, then sets
 * m_Start so Update begins. Each frame Update counts the timer down, spawns more jets while few
 * are alive, and hands out attack tokens that send distant jets at the player. It ends the level
 * when time or player health runs out. Jets report death through callbacks registered in
 * createJet, which keep activeCount and GameScore current, and QuitGame tears everything down and
 * returns to the menu.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

namespace BelmeDor
{
    public class JetGame : SingleClass<JetGame>
    {
        public int Time = -1;
        public int BulletNum = 2000;
        public int PlayerHp = 200;
        public int GameScore;

        /// <summary>
        /// The dead callback does not remove entries, so this holds every jet created this level
        /// until QuitGame destroys and clears them; Update therefore checks Go.activeSelf.
        /// </summary>
        private List<Enemy> m_Jets = new List<Enemy>();
        private Player mPlayer;
        public JetGamePanel JetPanel;

        /// <summary>
        /// Gate for Update: false until InitData finishes, and false again once the level ends or
        /// QuitGame runs.
        /// </summary>
        private bool m_Start = false;  
        private int m_Level = -1;
        private float m_CreateGap;
        private Transform PlayerTrans;

        private Transform m_JetPool;
        /// <summary>
        /// Living jets: createJet adds one, the dead callback removes one, and Update spawns only
        /// while this is 6 or less.
        /// </summary>
        private int activeCount = 0;
        private GameObject[] m_JetPrefabs = new GameObject[m_JetTypeNum];
        /// <summary>
        /// Kept so QuitGame can destroy the explosion effects still in the scene.
        /// </summary>
        private List<GameObject> m_Explosions = new List<GameObject>();

		private const int m_JetTypeNum = 3;

		/// <summary>
		/// Attack tokens: starts at 2, Update adds one every 2 seconds up to 5 and spends one per
		/// jet it sends to attack.
		/// </summary>
		private int newAtkNum = 2;


		public int LevelScore
        {
            get{
                // Target score for the level, e.g. level 3 gives 1000 + 3*200 = 1600.
                return 1000 + m_Level*200;
            }
        }
        public int LevelStar
        {
            get{
                // One star below LevelScore, two from LevelScore up to 1.5 times it, three from
                // 1.5 times up; at exactly 1.5 times both tests pass and the later one wins. For
                // level 3: 1599 gives 1, 1600 to 2399 give 2, 2400 gives 3.
                int star = 1;
                if (GameScore >= LevelScore && GameScore <= 1.5f*LevelScore)
                {
                    star = 2;
                }
                if (GameScore >= 1.5f*LevelScore)
                {
                    star = 3;
                }
                return star;
            }
        }

        public void InitData(int level){
            m_Level = level;
            GameScore = 0;
            // Each level past the first shortens the timer by 10 s, cuts ammo by 50 and lengthens
            // the spawn gap by 0.5 s: level 1 gives 180 s, 2000 bullets, 5 s; level 5 gives 140 s,
            // 1800 bullets, 7 s.
            Time = 180 - (m_Level-1)*10;
            BulletNum = 2000 - (m_Level-1)*50;
            m_CreateGap = 5 + (m_Level-1)*0.5f;

            JetPanel = UIManager.Instance.GetPanel<JetGamePanel>(PanelName.JetGamePanel);
            // Panel texts are reset here so a replayed level does not show the previous run's
            // values.
            JetPanel.TxtScore.text = string.Empty + GameScore;
            JetPanel.TxtTimer.text = string.Empty + Time;
            JetPanel.TxtBulletNum.text = string.Empty + BulletNum;
            JetPanel.HpSlider.fillAmount = 1;

			// 开启AR相机
			// GameObject.Find skips the image while it is off (as QuitGame leaves it), so it is reached from its canvas.
			GameObject.Find("ARCanvas").transform.Find("ARCamera/MobileCamImg").gameObject.SetActive(true);

            PlayerTrans = GameObject.Find("Player").transform;
            JetGamePanel panel = UIManager.Instance.GetPanel<JetGamePanel>(PanelName.JetGamePanel);
            // The minimap follows the player transform found above.
            panel.MapController.playerTransform = PlayerTrans;

            mPlayer = PlayerTrans.GetComponent<Player>();

            m_JetPool = GameManager.Instance.CreatePool("Jets", false);
            
            for (int i = 0; i < m_JetTypeNum; i++)
            {
                // Loads Jet1 to Jet3 into indexes 0 to 2, matching Random.Range(0, m_JetTypeNum),
                // which never returns 3.
                m_JetPrefabs[i] = Resources.Load<GameObject>("Prefabs/Jets/Jet"+(i+1));
            }

            // Needs PlayerTrans and the prefabs loaded above, so it runs last, just before m_Start
            // lets Update work.
            createJets();              
            m_Start = true;

        }

        /// <summary>
        /// Creates the opening wave of two jets.
        /// </summary>
        private void createJets(){

			// always create one at least
			int createNum = 2;
            for (int i = 0; i < createNum; i++)
            {
				// 产生一架敌机
                int typeNum = UnityEngine.Random.Range(0, m_JetTypeNum);
                Enemy jet = createJet(typeNum);
                
                // 随机分配参数
                randomJetData(jet);

                // 随机定义游动方式
                for (int j = 0; j < m_Jets.Count; j++)
                {
                    // This inner loop walks every jet in m_Jets, not only the new one, so jets
                    // from earlier passes get their movement re-rolled: 40% circle the player in a
                    // random direction, 60% move randomly within 40 units.
                    float ran = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (ran >= 0.6f)
                    {
                        m_Jets[j].AI.SwitchToMoveAround(PlayerTrans.position, UnityEngine.Random.Range(0, 2)>0 ? true : false);
                    }
                    else
                    {
                        m_Jets[j].AI.SwitchToMoveRandom(PlayerTrans.position, 40, true);
                    }
                }

			}            
        }
        
        /// <summary>
        /// Instantiates one jet of the given type under the pool, wraps it in Enemy and registers
        /// its hit and death callbacks; the caller still places it and picks its movement.
        /// </summary>
        private Enemy createJet(int jetType){
			Debug.Log("======C!====");
            Enemy jet = null;
            GameObject jetGo = GameObject.Instantiate(m_JetPrefabs[jetType], m_JetPool);

            // Turns the jet's health-bar panel toward the player.
            LookAt look = jetGo.transform.Find("Blood/FightRoleUIPanel").GetComponent<LookAt>();
            look.target = PlayerTrans.gameObject;

			jet = new Enemy(jetGo);
            jet.InitWeapen(1);

            Action<GameObject> hitted = (go)=>{
                
            };
            
            jet.AI.OnHitted += hitted;
			
            // Chosen once per jet: Explosion1 or Explosion2, since the int Range excludes 3.
            GameObject explosion = Resources.Load<GameObject>("Prefabs/Explosion/Explosion"+UnityEngine.Random.Range(1,3));
            Action<GameObject> dead = (go)=>{
                // Each kill takes one from activeCount and adds 100 points.
                activeCount = activeCount - 1;

                GameScore = GameScore + 100;
                JetPanel.TxtScore.text = GameScore + string.Empty;
                
                // 产生爆炸效果
                GameObject explosionTmp = Instantiate(explosion,go.transform.position,Quaternion.identity);
                go.GetComponent<MapMarker>().hide();
                m_Explosions.Add(explosionTmp);

            };
            jet.AI.OnDead += dead;

            // Counted as alive from creation, before randomJetData places it.
            activeCount = activeCount + 1;
            if (!m_Jets.Contains(jet))
            {
                m_Jets.Add(jet);
            }

            return jet;
        }
        
        // 随机定义参数
        private void randomJetData(Enemy jet){

			// 随机速度
            int hp = UnityEngine.Random.Range(3, 10);
            // HP is an int from 3 to 9 (upper bound excluded), speed a float from 0.02 to 0.08;
            // MAXhp gets the same HP so the jet starts at full health.
            float speed = UnityEngine.Random.Range(0.02f, 0.08f);

            Vector3 pos = Vector3.zero;
            // Rejection sampling: the zero start forces one draw, and offsets from the ±20 cube
            // are redrawn until at least 10 units long with y between -2 and 12; e.g. (3, 5, 4),
            // about 7.1 long, is rejected, while (15, 4, -8), about 17.5, is kept.
            while(pos.magnitude < 10 || pos.y > 12 || pos.y < -2)
            {
                pos = new Vector3(UnityEngine.Random.Range(-20f, 20f),UnityEngine.Random.Range(-20f, 20f),UnityEngine.Random.Range(-20f, 20f));
            }
            // The offset is applied around the player, not the world origin.
            pos = pos + PlayerTrans.position;
            jet.transform.position = pos;

            jet.HP = hp;
            jet.MAXhp = hp;
            jet.Speed = speed;
        }

        public void QuitGame(){
            // Acts only while the jet game is current, so a call from the menu or the other game
            // does nothing.
            if (GameManager.Instance.CurrentGame != GameName.JetWar)
            {
                return;
            }

            // Update is stopped first so it does not touch jets being destroyed below.
            m_Start = false;
            for (int i = 0; i < m_Explosions.Count; i++)
            {
                // Unity's null check treats already destroyed explosions as null, so they are
                // skipped.
                if (m_Explosions[i] != null)
                {
                    Destroy(m_Explosions[i]);
                } 
            }

			for (int i = 0; i < m_Jets.Count; i++)
			{
				Destroy(m_Jets[i].Go);
				Debug.Log("====d===== "+i);
            }
            m_Jets.Clear();

			// 关闭AR相机
			GameObject.Find("ARCanvas/ARCamera/MobileCamImg").gameObject.SetActive(false);

			// Clears the singleton and destroys its GameObject, so the next JetGame.Instance
			// builds a fresh component whose counters start at zero; Unity destroys at the end of
			// the frame, so the lines below still run.
			SingleClass<BelmeDor.JetGame>.DestroyGame();
            UIManager.Instance.Close<JetGamePanel>(PanelName.JetGamePanel);
            GameManager.Instance.EnterMenu();

            SceneManager.UnloadSceneAsync("JetGame");

        }

        public void ReEnterCurLevel()
        {
            // Restarts through GameManager with the same level; EnterNextLevel does the same with
            // level + 1.
            GameManager.Instance.QuitGame(GameName.JetWar);
            GameManager.Instance.EnterGame(GameName.JetWar,m_Level);
        }
        public void EnterNextLevel()
        {
            GameManager.Instance.QuitGame(GameName.JetWar);
            GameManager.Instance.EnterGame(GameName.JetWar,m_Level+1);
        }


        void Update(){
            if (!m_Start || m_Level < 0)
            {
                return;
            }
            jetAtkCount += UnityEngine.Time.deltaTime;
            timeCount += UnityEngine.Time.deltaTime;
            bornGapCount += UnityEngine.Time.deltaTime;
            // Whole seconds left, e.g. Time 180 and timeCount 12.7 give 168.
            int curtime = Time - (int)timeCount;
            JetPanel.TxtTimer.text = string.Empty + curtime;

            // Subtracting the gap keeps the overshoot: a 5 s gap reached at 5.3 s restarts
            // counting from 0.3.
            if(activeCount <= 6 && bornGapCount > m_CreateGap){
                bornGapCount -= m_CreateGap;
                // The bound is re-drawn at each check, so the first jet is always made and a
                // second only if the second draw gives 2: one or two jets, two half the time.
                for (int i = 0; i < UnityEngine.Random.Range(1, 3); i++)
                {
                    int typeNum = UnityEngine.Random.Range(0, m_JetTypeNum);
                    Enemy jet = createJet(typeNum);

                    // 随机分配参数
                    randomJetData(jet);

                    // Same 40/60 split between circling and random movement as createJets, but
                    // applied only to the new jet.
                    float ran = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (ran >= 0.6f)
                    {
                        jet.AI.SwitchToMoveAround(PlayerTrans.position, UnityEngine.Random.Range (0, 2) > 0 ? true : false);
                    }
                    else
                    {
                        jet.AI.SwitchToMoveRandom(PlayerTrans.position, 40, true);
                    }

                }

            }
            
            if (jetAtkCount >= 2f && newAtkNum < 5)
            {
                jetAtkCount -= 2f;
                newAtkNum ++;
            }
			
            if (newAtkNum > 0)
            {
                for (int i = 0; i < m_Jets.Count; i++)
                {
                    float dis = (m_Jets[i].transform.position - PlayerTrans.position).magnitude;

                    // A token is spent only on a jet farther than 20 units, still active, not
                    // already attacking and with SwitchGapCount below zero; unspent tokens carry
                    // over to later frames.
                    if (newAtkNum > 0 && dis > 20 && m_Jets[i].Go.activeSelf && m_Jets[i].AI.state != AIState.ATTACK && m_Jets[i].AI.SwitchGapCount<0)
                    {
                        m_Jets[i].AI.SwitchToAttack(PlayerTrans.gameObject, 1);
                        newAtkNum --;

                    }
                }
            }

			if (curtime <= 0 || mPlayer.m_CurHp <= 0)
            {
                // Cleared so this end-of-level block runs only once.
                m_Start = false;
                // With at least two stars, stores level + 1 as the highest reached round for the
                // jet game, for levels below 8.
                if (LevelStar >= 2 && m_Level < 8)
                {
                    GameManager.Instance.SetGameMaxRound(GameName.JetWar,m_Level+1);
                }
																		   
                CompletePopPanel popPanel = UIManager.Instance.ShowPanel<CompletePopPanel>(PanelName.CompletePopPanel);
                popPanel.BtnHome.onClick.AddListener(()=>{
                    UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                    JetGame.Instance.QuitGame();
                });
                popPanel.BtnRestart.onClick.AddListener(()=>{
                    UIManager.Instance.Close<CompletePopPanel>(PanelName.CompletePopPanel);
                    JetGame.Instance.ReEnterCurLevel();

                });
                // All stars are hidden, then the first LevelStar (1 to 3) shown, so stars needs at
                // least three entries.
                for (int i = 0; i < popPanel.stars.Length; i++)
                {
                    popPanel.stars[i].SetActive(false);
                }
                for (int i = 0; i < LevelStar; i++)
                {
                    popPanel.stars[i].SetActive(true);
                }
                popPanel.Score.text = this.GameScore.ToString();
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
                        JetGame.Instance.EnterNextLevel();
                    });
                }
                
            }
        }

        /// <summary>
        /// Elapsed time for the level timer, the spawn gap and the attack tokens; InitData does not
        /// reset them, so they start at zero only with each new JetGame component.
        /// </summary>
        private float timeCount = 0;
        private float bornGapCount = 0;
        private float jetAtkCount = 0;


    }

}
