/*
 * A target flying toward points near the main camera. In attack mode it heads for a spot 2.5 units
 * above the camera and, within 3 units, switches to random mode. Random mode picks a new far point
 * around the camera on arrival, and the middle mouse button flips the mode.
 */
using UnityEngine;

namespace BelmeDor
{
    public class TargetMoveForward : MonoBehaviour
    {
        private Transform player;
        private Vector3 targetPos;
        private ParticleSystem shootMark;
        private bool state;
        private float speed = 0.2f;
        private float shootDis = 5;
        public int hp = 10;
        // Use this for initialization
        void Start()
        {
            player = Camera.main.transform;
            targetPos = transform.position;
            shootMark = transform.Find("ShootPoint").GetComponent<ParticleSystem>();
        }

        // Update is called once per frame
        void Update()
        {
            updateMark();
            float playerDis = (transform.position - player.transform.position).magnitude;
            Vector3 toPlayer = (player.position - transform.position).normalized;
            float dot = Vector3.Dot(toPlayer, transform.forward);
            // A dot above 0.9 means facing within about 26 degrees of the camera; with distance
            // under 20 it only logs.
            if (playerDis < 20 && dot > 0.9f)
            {
                Debug.Log("Shoot!!!!!" + dot);
            }

            if (Input.GetMouseButtonDown(2))
            {
                state = !state;
                Debug.Log("Shoot!!!!!" + (state));
            }
            if (state)
            {
                RandomMove();
            }
            else
            {
                AttackMove();
            }

        }

        void AttackMove()
        {
            float dis = (targetPos - transform.position).magnitude;
            if (dis > 3)
            {
                Move();
            }
            else
            {
                targetPos = player.transform.position + new Vector3(0, shootDis / 2f, 0);
                state = true;
            }
        }

        void RandomMove()
        {
            float dis = (targetPos - transform.position).magnitude;
            if (dis > 3)
            {
                Move();
            }
            else
            {
                Vector3 randomPos = Vector3.zero;
                // The distance bound is re-drawn each check, an int from 10 to 49; redraws
                // continue until the offset is at least 15 long and the new point that far away.
                while (randomPos.magnitude < 15 || dis < Random.Range(10, 50))
                {
                    randomPos = new Vector3(Random.Range(-50, 50), Random.Range(0, 50), Random.Range(-100, 50));
                    targetPos = player.transform.position + randomPos;
                    dis = (targetPos - transform.position).magnitude;
                }
            }
        }


        void Move()
        {
            Quaternion q2 = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, q2, Time.deltaTime * 3f);
            Vector3 dir = (targetPos - transform.position).normalized;
            // Moves a fixed 0.2 units per frame; only the turn is scaled by deltaTime.
            transform.position += dir * speed;
        }

        void updateMark()
        {
            float dis = (player.position - transform.position).magnitude;
            // The mark grows with distance: 10 units gives size 1.5, 20 gives 3.
            shootMark.startSize = 1.5f * dis / 10;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == Tags.Bullet.ToString())
            {
                // With hp 10 it counts down on ten hits and deactivates on the eleventh.
                if (hp > 0)
                {
                    hp--;
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
}
