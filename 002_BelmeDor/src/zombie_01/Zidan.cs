using UnityEngine;
using UnityEngine.UI;

namespace zombie_01 {
	/// <summary>
	/// The magazine. Each Shoot takes one round; when it is empty it refills to the starting count
	/// after ReloadTime, and Player does not fire meanwhile (Num is 0).
	/// </summary>
	public class Zidan : MonoBehaviour {
		public int Num = 30;
		public float ReloadTime = 2;
		private int max;
		private Text ShowNum;
		// Use this for initialization
		void Start () {
			max = Num;
			ShowNum = GetComponent<Text> ();
		}
		
		// Update is called once per frame
		void Update () {
			if (ShowNum) {
				ShowNum.text = Num.ToString ();
			}
		}
		public void Shoot () {
			Num--;
			if (Num == 0) {
				Invoke ("Reload", ReloadTime);
			}
		}
		private void Reload () {
			Num = max;
		}
	}
}
