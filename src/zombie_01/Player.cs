/*
 * Handles firing while fail is hidden and the middle mouse or Bluetooth button is held. Each shot
 * shows a muzzle effect, spends a Zidan round, plays the Gun animation and sound, and raycasts
 * from the screen centre. "Zombie" hits call BeHit and "Head" hits call HitHead, unless that
 * zombie's HP is already 0.
 */
using UnityEngine;

namespace zombie_01 {
	public class Player : MonoBehaviour {
		float timer = 0;  
		private AudioSource audio;
		public GameObject ShootZombie;
		private Animator _animator;
		private Zidan zidan;
		public Transform shoot;
		public GameObject Fire;
		public GameObject DHit;
		public GameObject DHead;
		public GameObject fail;
		// Use this for initialization
		void Start () {
			audio =GetComponent<AudioSource>();
			_animator = GameObject.Find ("Gun").GetComponent<Animator> ();
			zidan = GameObject.Find ("Zidan").GetComponent<Zidan> ();
		}
		
		// Update is called once per frame
		void Update () {
			timer += Time.deltaTime;
			if (fail.activeSelf==false) {
				if (Input.GetMouseButton (2)||BelmeDor.BluetoothManager.Instance.OnButton()) {
					// At 0.25 s apart, a held button fires about four shots a second. No shot is
					// fired once the Zidan count reaches 0.
					if (timer > 0.25f&& zidan.Num!=0) {

						GameObject fireEffect = Instantiate (Fire, shoot.position, Quaternion.identity);
						Destroy (fireEffect, 0.1f);
						zidan.Shoot ();

						_animator.PlayInFixedTime ("Fire", 0, 0.1f);  
						audio.Play ();

						Ray ray = Camera.main.ViewportPointToRay (new Vector3 (0.5f, 0.5f, 0));
						RaycastHit hit;
						// -1 - (1 << 8) sets every bit except bit 8, so the ray skips layer 8.
						if (Physics.Raycast (ray, out hit, Mathf.Infinity, -1 - (1 << 8))) {  
							Debug.Log (hit.collider.gameObject.name);
							if (hit.collider.gameObject.tag == "Zombie") {
								Zombie zombie = hit.collider.gameObject.GetComponent<Zombie> ();
								if (zombie._ZombieHp != 0) {
									zombie.BeHit ();
									GameObject hitEffect = Instantiate (DHit, hit.collider.transform.position + new Vector3 (0, 2, 0), transform.rotation);
									Destroy (hitEffect, 0.2f);
									GameObject shotEffect = Instantiate (ShootZombie, hit.collider.transform.position, Quaternion.identity);
									Destroy (shotEffect, 2f);
								}
							}  if (hit.collider.gameObject.tag == "Head") {
								Zombie zombie = hit.collider.gameObject.transform.GetComponentInParent<Zombie> ();
								if (zombie._ZombieHp != 0) {
									zombie.HitHead ();
									GameObject headEffect = Instantiate (DHead, hit.collider.transform.position + new Vector3 (0, 1, 0), transform.rotation);
									Destroy (headEffect, 0.2f);

								}
							}
						}


						// The timer resets only after an actual shot.
						timer = 0;  
					}
				}
			}
		}
	}
}
