/*
 * Runs the flow between the main menu and four mini-games. EnterMenu shows MainPanel and wires its
 * buttons to OpenChoseLevelPanel, which enters the alien game at once or offers the rounds
 * unlocked in PlayerPrefs; EnterGame shows the chosen game's panel, starts an additive scene load
 * and closes the menu panels, and LoadSceneCallBack calls the game's InitData when loading ends.
 * The AR canvas is on only in a game, the loading overlay only while a scene loads, and
 * m_currentGame records where the app is. CreatePool keeps one named Transform per pool under
 * Pool.
 */
using BelmeDor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;

namespace BelmeDor
{
    /// <summary>
    /// Central game flow owner: opens the main menu, starts each mini-game as an additive scene and
    /// tracks which game is current. Reached through AppFacade by the name ManagerName.Game.
    /// </summary>
    public class GameManager : Manager {

        //获取游戏主控制器（模式区分）
        public static GameManager Instance { get { return AppFacade.Instance.GetManager<GameManager>(ManagerName.Game); } }

        //是否是开发测试模式
        public bool IsTest;

        //存放UI容器
        private GameObject m_UICanvas;
        private GameObject m_ARCanvas;
        private GameObject m_EventSystem;
        private GameObject m_Pool;
        private GameObject m_Loding;
        private int m_ChoseRound;

        //游戏池
        private Dictionary<string, Transform> pools = new Dictionary<string, Transform>();

        //游戏状态
        public GameName m_currentGame;


        //唤醒
        private void Awake()
        {
            m_UICanvas = GameObject.Find("Canvas");
            m_ARCanvas = GameObject.Find("ARCanvas");
            m_EventSystem = GameObject.Find("EventSystem");
            m_Pool = GameObject.Find("Pool");
            m_Loding = GameObject.Find("Canvas/GuiCamera/Temp/Loding");
            // Each missing object logs an error and ends Awake early, so the checks and SetActive
            // calls after it do not run.
            if (m_UICanvas == null)
            {
                Debug.LogError("Canvas is null");
                return;
            }
            if (m_ARCanvas == null)
            {
                Debug.LogError("ARCanvas is null");
                return;
            }
            // The AR canvas stays hidden in the menu; EnterGame turns it on.
            m_ARCanvas.SetActive(false);

            if (m_EventSystem == null)
            {
                Debug.LogError("EventSystem is null");
                return;
            }
            if (m_Pool == null)
            {
                Debug.LogError("Pool is null");
                return;
            }
            if (m_Loding == null)
            {
                Debug.LogError("Loding is null");
                return;
            }
            // The loading overlay stays hidden until one of the init methods starts a scene load.
            m_Loding.SetActive(false);
        }

        //开始
        void Start()
        {
            EnterMenu();
        }

        void Update()
        {           
            // In test mode the Bluetooth device is not polled at all.
            if (!IsTest)
            {
                //主菜单中按下蓝牙按钮时播放音效
                if (BluetoothManager.Instance.OnButtonDown() && GameManager.Instance.CurrentGame == GameName.Main)
                {
                    SoundManager.Instance.PlayEffect("-");
                }
            }

        }

        /// <summary>
        /// 创建游戏池
        /// </summary>
        /// <param name="poolName"></param>
        /// <returns></returns>
        public Transform CreatePool(string poolName, bool isTemp = false)
        {
            // The same name always yields the same Transform: the first call creates it under
            // Pool, later calls return the cached one whatever isTemp is.
            Transform tempPool = null;
            if (pools.TryGetValue(poolName, out tempPool))
            { //检查缓存池是否已经存在 如果存在直接返回
                return tempPool;
            }
            tempPool = new GameObject(poolName).transform; //缓存池命名为池名称
            tempPool.transform.SetParent(m_Pool.transform); //设置父物体为Pool
            tempPool.tag = Tags.TempPool.ToString(); //设置缓存池的tag
            pools.Add(poolName, tempPool); //存储缓存池 方便创建时查找是否已经存在缓存池
            return tempPool; //把创建的缓存池对象返回
        }

        /// <summary>
        /// Asking for an unknown name creates the pool, so this never returns null once Pool was
        /// found in Awake.
        /// </summary>
        public Transform GetPool(string poolName) 
        {
            return CreatePool(poolName);
        }

        public GameName CurrentGame
        {
            get
            {
                return m_currentGame;
            }
        }

        /// <summary>
        /// 进入主菜单
        /// </summary>
        public void EnterMenu()
        {
            MainPanel mainPanel = UIManager.Instance.ShowPanel<MainPanel>(PanelName.MainPanel);

            mainPanel.BtnFishGame.onClick.AddListener(() =>
            {
                OpenChoseLevelPanel(GameName.FishCapture);
            });

            mainPanel.BtnJetGame.onClick.AddListener(() =>
            {
                OpenChoseLevelPanel(GameName.JetWar);
            });

            mainPanel.BtnAlientGame.onClick.AddListener(() =>
            {
                OpenChoseLevelPanel(GameName.AlientShoot);
            });

            mainPanel.BtnUFOGame.onClick.AddListener(() =>
            {
                OpenChoseLevelPanel(GameName.UFOShoot);
            });

            // Resets what the menu needs: the AR canvas hidden, current game set to Main and the
            // Main track started.
            m_ARCanvas.SetActive(false);
            m_currentGame = GameName.Main;
            SoundManager.Instance.PlayBacksound("Main", true);
            // PlayBacksound ignores a name that is already the current track, even after
            // StopBacksound, so this call is what resumes the stopped menu music.
            SoundManager.Instance.SetPlayBeiJing(true);
            // Bit n of a culling mask is layer n, so 1 << 0 lets the AR camera draw only layer 0,
            // the Default layer.
            m_ARCanvas.transform.Find("ARCamera").GetComponent<Camera>().cullingMask = (1 << 0);


            // A passdata of A1 to A4 opens that game's selection straight away, and A3 enters the
            // alien game directly; any other value stays on the menu.
            if (MainControl.passdata == "A1")
            {
                OpenChoseLevelPanel(GameName.FishCapture);
            } else if (MainControl.passdata == "A2")
            {
                OpenChoseLevelPanel(GameName.JetWar);
            } else if (MainControl.passdata == "A3")
            {
                OpenChoseLevelPanel(GameName.AlientShoot);
            } else if (MainControl.passdata == "A4")
            {
                OpenChoseLevelPanel(GameName.UFOShoot);
            }
        }

        /// <summary>
        /// 进入游戏
        /// </summary>
        public void EnterGame(GameName name, int level)
        {
            // Each init method only starts an asynchronous load, so the steps after the switch run
            // before the scene is ready.
            switch (name)
            {
                case GameName.FishCapture:
                    initFishGame(level);
                    break;

                case GameName.JetWar:
                    initJetGame(level);
                    break;

                case GameName.AlientShoot:
                    initAlientGame(level);
                    break;

                case GameName.UFOShoot:
                    initUFOGame(level);
                    break;

                // An unknown name loads nothing, yet the code below still shows the AR canvas and
                // closes the menu panels.
                default:
                    break;
            }
            m_ARCanvas.SetActive(true);
            m_currentGame = name;
            // Closing a panel that is not showing does nothing, so both closes are fine whichever
            // path led here.
            UIManager.Instance.Close<MainPanel>(PanelName.MainPanel);
            UIManager.Instance.Close<ChoseRoundPanel>(PanelName.ChoseRoundPanel);
            SoundManager.Instance.StopBacksound();
        }


        /// <summary>
        /// Hands quitting to the named game's own QuitGame; Main or any other value does nothing.
        /// </summary>
        public void QuitGame(GameName name)
        {
            switch (name)
            {
                case GameName.FishCapture:
                    FishGame.Instance.QuitGame();
                    break;

                case GameName.JetWar:
                    JetGame.Instance.QuitGame();
                    break;

                case GameName.AlientShoot:
                    AlientGame.Instance.QuitGame();
                    break;

                case GameName.UFOShoot:
                    UFOGame.Instance.QuitGame();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 初始化捕鱼游戏
        /// </summary>
        private void initFishGame(int level)
        {
            // Shown here and hidden in LoadSceneCallBack once InitData has run.
            m_Loding.SetActive(true);
            FishGamePanel panel = UIManager.Instance.ShowPanel<FishGamePanel>(PanelName.FishGamePanel);
            panel.BtnQuit.onClick.AddListener(() =>
            {
                FishGame.Instance.QuitGame();
            });

            AsyncOperation operation = SceneManager.LoadSceneAsync("FishGame", LoadSceneMode.Additive);
            StartCoroutine(LoadSceneCallBack(operation, GameName.FishCapture, level));
        }


        /// <summary>
        /// 初始化飞机大战
        /// </summary>
        private void initJetGame(int level)
        {
            m_Loding.SetActive(true);
            JetGamePanel panel = UIManager.Instance.ShowPanel<JetGamePanel>(PanelName.JetGamePanel);
            panel.BtnBack.onClick.AddListener(() =>
            {
                JetGame.Instance.QuitGame();
            });

            AsyncOperation operation = SceneManager.LoadSceneAsync("JetGame", LoadSceneMode.Additive);
            StartCoroutine(LoadSceneCallBack(operation, GameName.JetWar, level));
        }


        /// <summary>
        /// 初始化外星人游戏
        /// </summary>
        private void initAlientGame(int level)
        {
            m_Loding.SetActive(true);
            // A mask of zero excludes every layer, so the AR camera draws nothing during the alien
            // game until EnterMenu restores layer 0.
            m_ARCanvas.transform.Find("ARCamera").GetComponent<Camera>().cullingMask = 0;
            // The panel's back button leaves to the lobby itself. QuitGame on it as well would reopen
            // the menu, which with passdata A3 loads the game again over the lobby.
            UIManager.Instance.ShowPanel<AlientGamePanel>(PanelName.AlientGamePanel);
            AsyncOperation operation = SceneManager.LoadSceneAsync("AlientGame", LoadSceneMode.Additive);
            StartCoroutine(LoadSceneCallBack(operation, GameName.AlientShoot, level));
            
        }

        /// <summary>
        /// 初始化UFO射击小游戏
        /// </summary>
        private void initUFOGame(int level)
        {
            m_Loding.SetActive(true);
            UFOGamePanel panel = UIManager.Instance.ShowPanel<UFOGamePanel>(PanelName.UFOGamePanel);
            // As the other games' buttons, it only calls QuitGame, which closes the panel, returns to
            // the menu and unloads the scene.
            panel.BtnQuit.onClick.AddListener(() =>
            {
                UFOGame.Instance.QuitGame();
            });
            AsyncOperation operation = SceneManager.LoadSceneAsync("UFOGame", LoadSceneMode.Additive);
            StartCoroutine(LoadSceneCallBack(operation, GameName.UFOShoot, level));
        }


        //场景异步回调
        IEnumerator LoadSceneCallBack(AsyncOperation operation, GameName name, int level)
        {
            // Polls once per frame until the additive load has finished.
            while (!operation.isDone)
            {
                yield return null;
            }
            switch (name)
            {
                case GameName.FishCapture:
                    FishGame.Instance.InitData(level);
                    break;

                case GameName.JetWar:
                    JetGame.Instance.InitData(level);
                    break;

                case GameName.AlientShoot:
                    // The alien game is always initialized at level 1, whatever level was passed.
                    AlientGame.Instance.InitData(1);
                    break;

                case GameName.UFOShoot:
                    UFOGame.Instance.InitData(level);
                    break;

                default:
                    break;
            }
            m_currentGame = name;
            m_Loding.SetActive(false);
        }


        private void OpenChoseLevelPanel(GameName name)
        {
            // The alien game has no round choice: it is entered at level 1 straight away.
            if (name == GameName.AlientShoot)
            {
                EnterGame(name, 1);
                return;
            }
            int maxRound = GetGameMaxRound(name);
            // The back button closes the selection again through UIManager without entering a
            // game.
            ChoseRoundPanel panel = UIManager.Instance.ShowPanel<ChoseRoundPanel>(PanelName.ChoseRoundPanel);
            panel.BtnBack.onClick.AddListener(() =>
            {
                UIManager.Instance.Close<ChoseRoundPanel>(PanelName.ChoseRoundPanel);
            });

            // Exactly eight round buttons are set up, so RoundButtons needs at least eight
            // entries. With maxRound 3, buttons 1 to 3 are enabled and enter rounds 1 to 3, and
            // buttons 4 to 8 are disabled.
            for (int i = 0; i < 8; i++)
            {
                // A fresh copy per pass: the lambda below would otherwise capture the single loop
                // variable i and every button would see its final value.
                int round = i + 1;
                if (round <= maxRound)
                {
                    panel.RoundButtons[i].interactable = true;
                    panel.RoundButtons[i].onClick.AddListener(() =>
                    {
                        EnterGame(name, round);
                    });
                }
                else
                {
                    panel.RoundButtons[i].interactable = false;
                }
            }
            
        }


        public int GetGameMaxRound(GameName name)
        {
            // Keyed by the enum name, e.g. JetWar; a game never saved yet gets 1 written and
            // returned, so round 1 is always open.
            string key = name.ToString();
            int maxround = 1;
            if (PlayerPrefs.HasKey(key))
            {
                maxround = PlayerPrefs.GetInt(key);
            }
            else
            {
                maxround = 1;
                PlayerPrefs.SetInt(key, maxround);
            }
            return maxround;
        }

        /// <summary>
        /// Keeps the highest round reached, so winning an earlier level locks none that were open.
        /// </summary>
        public void SetGameMaxRound(GameName name, int round)
        {
            string key = name.ToString();
            // E.g. with 5 stored, round 3 keeps 5 and round 7 stores 7.
            PlayerPrefs.SetInt(key, Mathf.Max(round, GetGameMaxRound(name)));
        }
    }
}
