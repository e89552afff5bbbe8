using UnityEngine;
using UnityEngine.UI;
using BelmeDor;

namespace BelmeDor
{
    /// <summary>
    /// HUD of the jet game: texts, the HP bar (an Image's fill) and the mini-map. JetGame and
    /// Player write them.
    /// </summary>
    public class JetGamePanel : Panel
    {
        public Text TxtScore;
        public Text TxtTimer;
        public Text TxtBulletNum;
        public Image HpSlider;
        public Button BtnBack;
        public MapController MapController;

        public override void Init()
        {
            TxtScore = transform.Find("TxtScore").GetComponent<Text>();
            TxtTimer = transform.Find("TxtTimer").GetComponent<Text>();
            TxtBulletNum = transform.Find("TxtBulletNum").GetComponent<Text>();
            HpSlider = transform.Find("HpSlider").GetComponent<Image>();
            BtnBack = transform.Find("BtnBack").GetComponent<Button>();
            MapController = transform.Find("MiniMap").GetComponent<MapController>();
            BtnBack.onClick.AddListener(() => SoundManager.Instance.PlayEffect("Click"));
        }

        public override void OnDestroy()
        {
            BtnBack.onClick.RemoveAllListeners();
        }
    }
}
