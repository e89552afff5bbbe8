using UnityEngine;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    /// <summary>
    /// Level choice: eight round buttons, Rounds/Round1 to Rounds/Round8, and a back button.
    /// GameManager.OpenChoseLevelPanel unlocks the rounds and adds what they do.
    /// </summary>
    public class ChoseRoundPanel : Panel
    {
        public Button BtnBack;
        public Button[] RoundButtons;

        public override void Init()
        {
            BtnBack = transform.Find("BtnBack").GetComponent<Button>();
            BtnBack.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            RoundButtons = new Button[8];
            for (int i = 0; i < RoundButtons.Length; i++)
            {
                RoundButtons[i] = transform.Find("Rounds/Round" + (i + 1)).GetComponent<Button>();
                RoundButtons[i].onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            }
        }

        public override void OnDestroy()
        {
            BtnBack.onClick.RemoveAllListeners();
            for (int i = 0; i < RoundButtons.Length; i++)
            {
                RoundButtons[i].onClick.RemoveAllListeners();
            }
        }
    }
}
