using UnityEngine;

namespace zombie_01 {
	/// <summary>
	/// The magazine. Each Shoot takes one round; an empty magazine refills to the starting count at once.
	/// </summary>
	public class Zidan : MonoBehaviour {
		public int Num = 30;
		private int max;
		// Use this for initialization
		void Start () {
			max = Num;
		}
		public void Shoot () {
			Num--;
			if (Num == 0) {
				Num = max;
			}
		}
	}
}
