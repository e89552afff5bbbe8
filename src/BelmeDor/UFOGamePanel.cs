/*
 * Init finds the HUD's text fields, its energy segment objects and the quit button by child path,
 * and gives the quit button a click sound. OnDestroy takes that listener off again.
 */
using UnityEngine;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    /// <summary>
    /// HUD of the UFO game: round, bullets, score, the countdown and seven energy segments,
    /// Energy/Energy1 to Energy/Energy7. UFOGame and Player drive them.
    /// </summary>
    public class UFOGamePanel : Panel
    {
        public Text TxtRound;
        public Text TxtBullet;
        public Text TxtScore;
        public Text CountDown;
        public GameObject[] energy;
        public Button BtnQuit;

        public override void Init()
        {
            TxtRound = transform.Find("TxtRound").GetComponent<Text>();
            TxtBullet = transform.Find("TxtBullet").GetComponent<Text>();
            TxtScore = transform.Find("TxtScore").GetComponent<Text>();
            CountDown = transform.Find("CountDown").GetComponent<Text>();
            // The array is rebuilt with seven slots, and each needs its matching child under
            // Energy, since a missing one makes Find return null.
            energy = new GameObject[7];
            for (int i = 0; i < energy.Length; i++)
            {
                energy[i] = transform.Find("Energy/Energy" + (i + 1)).gameObject;
            }
            BtnQuit = transform.Find("BtnQuit").GetComponent<Button>();
            BtnQuit.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
        }

        public override void OnDestroy()
        {
            // This clears every listener on the button, not only the click sound added in Init.
            BtnQuit.onClick.RemoveAllListeners();
        }
    }
}
