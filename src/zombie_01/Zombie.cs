using UnityEngine;
using UnityEngine.AI;

namespace zombie_01 {
	/// <summary>
	/// A zombie: walks to the object tagged "Player" and, within 2 units, hits it every 2 s through
	/// PlayerHp.DHp. BeHit takes one HP and HitHead all of it; at 0 it counts a kill on Num and is
	/// removed 2 s later. Player never hits a zombie at 0, so it dies only once.
	/// </summary>
	public class Zombie : MonoBehaviour {
		public int _ZombieHp = 3;
		private NavMeshAgent agent;
		private Animator _animator;
		private Transform player;
		private PlayerHp playerHp;
		private float timer;
		// Use this for initialization
		void Start () {
			agent = GetComponent<NavMeshAgent> ();
			_animator = GetComponent<Animator> ();
			player = GameObject.FindGameObjectWithTag ("Player").transform;
			playerHp = FindObjectOfType<PlayerHp> ();
		}
		
		// Update is called once per frame
		void Update () {
			if (_ZombieHp == 0) {
				return;
			}
			if (Vector3.Distance (player.position, transform.position) <= 2) {
				agent.ResetPath ();
				// The first hit lands on the first frame in reach, then every 2 s.
				timer -= Time.deltaTime;
				if (timer < 0) {
					timer = 2;
					_animator.SetTrigger ("Attack");
					playerHp.DHp ();
				}
			} else {
				agent.SetDestination (player.position);
			}
		}
		public void BeHit () {
			_ZombieHp--;
			if (_ZombieHp == 0) {
				Die ();
			}
		}
		public void HitHead () {
			_ZombieHp = 0;
			Die ();
		}
		private void Die () {
			agent.ResetPath ();
			_animator.SetTrigger ("Dead");
			FindObjectOfType<Num> ().Dnum ();
			Destroy (gameObject, 2);
		}
	}
}
