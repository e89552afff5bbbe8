using UnityEngine;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    /// <summary>
    /// Level result pop-up: score, three stars (Stars/Star1 to Stars/Star3) and the home, restart
    /// and next buttons. The game that opens it shows the stars and adds what the buttons do.
    /// </summary>
    public class CompletePopPanel : Panel
    {
        public Button BtnHome;
        public Button BtnRestart;
        public Button BtnNext;
        public GameObject[] stars;
        public Text Score;

        public override void Init()
        {
            BtnHome = transform.Find("BtnHome").GetComponent<Button>();
            BtnRestart = transform.Find("BtnRestart").GetComponent<Button>();
            BtnNext = transform.Find("BtnNext").GetComponent<Button>();
            stars = new GameObject[3];
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = transform.Find("Stars/Star" + (i + 1)).gameObject;
            }
            Score = transform.Find("Score").GetComponent<Text>();
            BtnHome.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            BtnRestart.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            BtnNext.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
        }

        public override void OnDestroy()
        {
            BtnHome.onClick.RemoveAllListeners();
            BtnRestart.onClick.RemoveAllListeners();
            BtnNext.onClick.RemoveAllListeners();
        }
    }
}
