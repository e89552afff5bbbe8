using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// The alien game's gun. While Shooting (AlientGamePlayer sets it every frame) it fires a Bullet
    /// from Muzzle every FireRate seconds, flying along Muzzle.forward at Speed.
    /// </summary>
    public class GunShooter : MonoBehaviour
    {
        public bool Shooting;
        public GameObject Bullet;
        public Transform Muzzle;
        public float FireRate = 0.2f;
        public float Speed = 50f;

        private float timer;

        void Update()
        {
            // The timer keeps running between bursts, so a new press fires at once.
            timer -= Time.deltaTime;
            if (Shooting && timer <= 0)
            {
                timer = FireRate;
                GameObject bullet = Instantiate(Bullet, Muzzle.position, Muzzle.rotation);
                bullet.GetComponent<Rigidbody>().velocity = Muzzle.forward * Speed;
            }
        }
    }
}
