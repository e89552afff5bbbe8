/*
 * Tracks player health as the fill of the "_Hp" image. Each DHp call lowers it by 0.05, flashes
 * the "ZombieUI" image for one second and may vibrate. Update checks for an empty bar and, once,
 * shows fail and reports Num._num as the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHp : MonoBehaviour {
	private Image _Hp;
	public GameObject fail;
    private bool die;
	private Image zombieUI;
	// Use this for initialization
	void Start () {
		_Hp = GameObject.Find("_Hp").GetComponent<Image>();
		// die acts as a run-once flag, so the score is reported only once.
		die = true;
		zombieUI = GameObject.Find("ZombieUI").GetComponent<Image>();
		zombieUI.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (_Hp.fillAmount == 0&& die && fail) {
			fail.SetActive (true);
			highscoremanager.sharedInstance.showScore(Num._num);
			die = false;
		}
	}
	public void DHp()
	{
		// An empty bar ignores further hits.
		if (_Hp.fillAmount == 0) {
			return;
		}
		ShowZombieUI ();
		_Hp.fillAmount -= 0.05f;
		if (SwitchSetting.isOpenVibrate) {
			Handheld.Vibrate ();
		}
		if (SwitchSetting.isOpenBLEVibrate) {
			BelmeDor.GameFactory.Instance.BLEGunVibrate();
		}

		Invoke ("CloseZombieUI", 1);
	}

	private void ShowZombieUI(){
		zombieUI.enabled = true;
	}

	private void CloseZombieUI(){
		zombieUI.enabled = false;
	}
}
