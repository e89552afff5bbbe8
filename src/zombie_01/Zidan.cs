using UnityEngine;

namespace zombie_01 {
	/// <summary>
	/// The magazine. Each Shoot takes one round; the player's gun fires only while one is left.
	/// </summary>
	public class Zidan : MonoBehaviour {
		public int Num = 30;
		public void Shoot () {
			Num--;
		}
	}
}
