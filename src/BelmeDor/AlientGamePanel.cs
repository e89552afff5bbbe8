/*
 * Alien game HUD: each frame it shows the localized score, wave and player HP from AlientGame's
 * JsManager; the back button leaves the game and unloads both alien scenes, and the panel destroys
 * itself once the active scene is Main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    public class AlientGamePanel : Panel
    {
        public Text TxtScore;
        public Text TxtWave;
        public Text TxtPlayerHp;
        public Button BtnBack;
        public AlientGameJs game;
        public Status player;
        bool destroying;

        // Use this for initialization
        public override void Init()
        {
            TxtScore = transform.Find("TxtScore").GetComponent<Text>();
            TxtWave = transform.Find("TxtWave").GetComponent<Text>();
            TxtPlayerHp = transform.Find("TxtPlayerHp").GetComponent<Text>();
            BtnBack = transform.Find("BtnBack").GetComponent<Button>();
            BtnBack.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayEffect("Click");
                // Leaves through the game adapter, then unloads the game and end scenes; removing
                // this panel is left to the check started in Update.
                GameAdapter.currentGameInstance.leaveGame();
                SceneManager.UnloadSceneAsync("AlientGame");
                SceneManager.UnloadSceneAsync("AlientEnd");
            });
        }

        public override void OnDestroy()
        {
            BtnBack.onClick.RemoveAllListeners();
        }


        void Update()
        {
            //检测当前场景是否已回到主场景，是的话强制销毁游戏界面
            StartCoroutine(checkLeaveScene());
            // Before the game has created its JsManager the texts keep their old values.
            if (AlientGame.Instance.JsManager == null)
            {
                return;
            }
            TxtScore.text = LocalizationManager.GetInstance.GetValue("score") + AlientGame.Instance.JsManager.Score;
            TxtWave.text = LocalizationManager.GetInstance.GetValue("level") + AlientGame.Instance.JsManager.Wave;
            TxtPlayerHp.text = LocalizationManager.GetInstance.GetValue("HP") + AlientGame.Instance.JsManager.player.Hp;
        }

        //强制退出
        IEnumerator checkLeaveScene()
        {
            // Every frame starts one of these, so the panel goes within about half a second of the
            // active scene becoming Main.
            yield return new WaitForSeconds(0.5f);
            if(SceneManager.GetActiveScene().name == "Main") 
            {
                GameObject.Destroy(gameObject);
            }

        }

    }
}
