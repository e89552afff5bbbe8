/*
 * End screen for the alien game: Init finds the score and wave texts and both buttons by child
 * name and gives each button a click sound, and OnDestroy clears the buttons again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    public class AlientEndPanel : Panel
    {
        public Text TxtScore;
        public Text TxtWave;
        public Button BtnAgain;
        public Button BtnBack;

        // Use this for initialization
        public override void Init()
        {
            TxtScore = transform.Find("TxtScore").GetComponent<Text>();
            TxtWave = transform.Find("TxtWave").GetComponent<Text>();
            BtnAgain = transform.Find("BtnAgain").GetComponent<Button>();
            BtnBack = transform.Find("BtnBack").GetComponent<Button>();
            BtnAgain.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            BtnBack.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
        }



        /// <summary>
        /// Clears all listeners, not only the click sounds, so Init can add them afresh when
        /// UIManager shows the panel again after a close.
        /// </summary>
        public override void OnDestroy()
        {
            BtnAgain.onClick.RemoveAllListeners();
            BtnBack.onClick.RemoveAllListeners();
        }
    }
}
