/*
 * Finds the HUD's three texts and quit button among its direct children by name in Init, and makes
 * the button play the "Click" effect. OnDestroy strips every listener from the button, those added
 * by other scripts too.
 */
using UnityEngine;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    /// <summary>
    /// HUD of the fish game. FishGame and Player write the texts.
    /// </summary>
    public class FishGamePanel : Panel
    {
        public Text TxtScore;
        public Text TxtTime;
        public Text TxtBulletNum;
        public Button BtnQuit;

        public override void Init()
        {
            TxtScore = transform.Find("TxtScore").GetComponent<Text>();
            TxtTime = transform.Find("TxtTime").GetComponent<Text>();
            TxtBulletNum = transform.Find("TxtBulletNum").GetComponent<Text>();
            BtnQuit = transform.Find("BtnQuit").GetComponent<Button>();
            BtnQuit.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
        }

        public override void OnDestroy()
        {
            BtnQuit.onClick.RemoveAllListeners();
        }
    }
}
