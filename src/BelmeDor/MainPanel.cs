/*
 * Init looks up the four game buttons among its direct children by name and gives each a listener
 * that plays the "Click" effect. OnDestroy clears every listener on all four, including ones other
 * code added.
 */
using UnityEngine;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    /// <summary>
    /// Main menu with one button per game. GameManager.EnterMenu adds what each button does.
    /// </summary>
    public class MainPanel : Panel
    {
        public Button BtnFishGame;
        public Button BtnJetGame;
        public Button BtnAlientGame;
        public Button BtnUFOGame;

        public override void Init()
        {
            // Each name must match a direct child exactly; a missing child makes Find return null
            // and the GetComponent call throw, leaving later buttons unset.
            BtnFishGame = transform.Find("BtnFishGame").GetComponent<Button>();
            BtnJetGame = transform.Find("BtnJetGame").GetComponent<Button>();
            BtnAlientGame = transform.Find("BtnAlientGame").GetComponent<Button>();
            BtnUFOGame = transform.Find("BtnUFOGame").GetComponent<Button>();
            BtnFishGame.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            BtnJetGame.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            BtnAlientGame.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
            BtnUFOGame.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
        }

        public override void OnDestroy()
        {
            BtnFishGame.onClick.RemoveAllListeners();
            BtnJetGame.onClick.RemoveAllListeners();
            BtnAlientGame.onClick.RemoveAllListeners();
            BtnUFOGame.onClick.RemoveAllListeners();
        }
    }
}
