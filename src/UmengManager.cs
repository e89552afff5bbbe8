/*
 * Keeps this object across scene loads, starts Umeng analytics with logging off, and forwards app
 * pause, resume and quit events to it.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour {

	// Use this for initialization
	void Awake() {
		DontDestroyOnLoad (transform.gameObject);
	}

	// Use this for initialization
	void Start () {
		Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY","App Store");

		Umeng.Analytics.SetLogEnabled (false);
	}

	void OnApplicationPause(bool isPause){
		if (isPause) {
			Umeng.Analytics.onPause();
		}else{
			Umeng.Analytics.onResume();
		}
	}
	
	void OnApplicationQuit(){
		Umeng.Analytics.onKillProcess();
	}
}
