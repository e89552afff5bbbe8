/*
 * Runs the alien shooting game around a separate AlientGameJs script, which plays the round and
 * reports isEnd, Score and Wave. InitData must run first: it finds the panel and that script,
 * hides the camera image and sets m_Start, and Update only polls for the end once m_Start is set.
 * When the round ends, LoadEnd swaps the game scene for an additive end scene. That scene's
 * buttons either restart through Reload or leave through the Back handler. QuitGame leaves
 * mid-round and returns to the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace BelmeDor
{
	public class AlientGame : SingleClass<AlientGame> {
        AudioListener mainListener;

        public AlientGamePanel AlientPanel;
        public AlientGameJs JsManager;

        /// <summary>
        /// Update sets this when it first sees isEnd, so LoadEnd runs once per round. InitData
        /// clears it.
        /// </summary>
        public bool Destroying = false;

        float timeCount = 0;
        float bornGapCount = 0;

        bool m_Start;

        public void InitData(int level)
        {
            Destroying = false;
            // The GUI camera's listener stays muted while the game runs. The Back handler and
            // QuitGame turn it on again.
            mainListener = GameObject.Find("GuiCamera").GetComponent<AudioListener>();
            mainListener.enabled = false;

            AlientPanel = UIManager.Instance.GetPanel<AlientGamePanel>(PanelName.AlientGamePanel);

            JsManager = GameObject.Find("AlientGameJs").GetComponent<AlientGameJs>();

            GameObject.Find("ARCanvas").transform.Find("ARCamera/MobileCamImg").gameObject.SetActive(false);

            m_Start = true;
        }
        #region 游戏结束
        public void LoadEnd()
        {
            GameObject[] enemys = GameObject.FindGameObjectsWithTag(Tags.Enemy.ToString());
            for (int i = 0; i < enemys.Length; i++)
            {
                GameObject.Destroy(enemys[i]);
            }
            UIManager.Instance.Close<AlientGamePanel>(PanelName.AlientGamePanel);
            // The game scene is unloaded and the end scene is added additively, so other loaded
            // scenes stay as they are.
            SceneManager.UnloadSceneAsync("AlientGame");
            SceneManager.LoadSceneAsync("AlientEnd", LoadSceneMode.Additive);

            AlientEndPanel endPanel = UIManager.Instance.ShowPanel<AlientEndPanel>(PanelName.AlientEndPanel);
            endPanel.TxtScore.text = LocalizationManager.GetInstance.GetValue("score") + JsManager.Score;
            endPanel.TxtWave.text = LocalizationManager.GetInstance.GetValue("level") + JsManager.Wave;
            // Again goes to Reload, which leaves the GUI listener muted. Only the Back handler
            // below turns it on again.
            endPanel.BtnAgain.onClick.AddListener(Reload);
            endPanel.BtnBack.onClick.AddListener(() =>
            {
                mainListener.enabled = true;
                GameObject.Find("ARCanvas").transform.Find("ARCamera/MobileCamImg").gameObject.SetActive(false);
                // This is null-checked because Reload also destroys this object.
                if (JsManager != null && JsManager.gameObject != null)
                    GameObject.Destroy(JsManager.gameObject);
                m_Start = false;
                DestroyGame();

                GameAdapter.currentGameInstance.leaveGame();

                SceneManager.UnloadSceneAsync("AlientEnd");
                SceneManager.UnloadSceneAsync("AlientGame");

                UIManager.Instance.Close<AlientEndPanel>(PanelName.AlientEndPanel);
            });
        }
        #endregion

        public void Reload()
        {
            UIManager.Instance.Close<AlientEndPanel>(PanelName.AlientEndPanel);
            if (JsManager != null && JsManager.gameObject != null)
                Destroy(JsManager.gameObject);

            SceneManager.UnloadSceneAsync("AlientEnd");

            // This always re-enters alien shooting at level 1.
            GameManager.Instance.EnterGame(GameName.AlientShoot, 1);
        }

        void Update () {
            // The coroutine starts every frame, before the m_Start check. So the object destroys
            // itself about half a second after the active scene is Main, even when no round is
            // running.
            StartCoroutine(checkLeaveScene());
            if (!m_Start) { return; }
            // While isEnd stays true in later frames, Destroying keeps LoadEnd from running again.
            if (JsManager.isEnd && !Destroying)
            {
                Destroying = true;
                LoadEnd();
            }
        }

        public void QuitGame()
        {
            mainListener.enabled = true;
            GameObject.Find("ARCanvas").transform.Find("ARCamera/MobileCamImg").gameObject.SetActive(false);
            Destroy(JsManager.gameObject);
            m_Start = false;
            DestroyGame();
            SceneManager.UnloadSceneAsync("AlientGame");
            UIManager.Instance.Close<AlientGamePanel>(PanelName.AlientGamePanel);
            GameManager.Instance.EnterMenu();
        }

        IEnumerator checkLeaveScene()
        {
            yield return new WaitForSeconds(0.5f);
            if (SceneManager.GetActiveScene().name == "Main")
            {
                GameObject.Destroy(this.gameObject);
            }
        }
    }
}
