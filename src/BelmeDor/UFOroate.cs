/*
 * Moves a UFO target: it spins about its own up axis each frame and, while IsMove is set, drifts
 * along the offset from Player/FireGamePos to its sibling EndPos. A bullet hit reports the hit,
 * starts a new round and destroys it; leaving a wall trigger starts a new round and destroys it
 * unless FireUFO is set.
 */
using BelmeDor;
using UnityEngine;

namespace BelmeDor
{
    public class UFOroate : MonoBehaviour
    {
        public float RotateSpeed;
        public bool IsMove;
        public Transform startpos;
        public Transform endpos;
        public Vector3 delta;

        // Use this for initialization
        void Start()
        {
            // Overrides any value set in the inspector: 4 degrees per frame.
            RotateSpeed = 4;   
            startpos = GameObject.Find("Player/FireGamePos").transform;
            endpos = startpos.parent.Find("EndPos");
            delta = endpos.position - startpos.position;
        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(Vector3.up, RotateSpeed, Space.Self);
            if (IsMove)
            {
                // Moves 0.5% of delta per frame, so 200 frames cover the whole start-to-end
                // offset; the speed depends on frame rate.
                transform.Translate(delta * 0.005f, Space.World);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == Tags.Bullet.ToString())
            {
                Debug.LogError("被击中");               
                // Scored before the next round starts, so the last hit counts in the result.
                UFOGame.Instance.OnHitted(this.gameObject);
                UFOGame.Instance.StartNewRound();
                Destroy(this.gameObject);
            }
            

        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == Tags.Wall.ToString())
            {
                Debug.LogError("出边界");
                if (UFOGame.Instance.FireUFO)
                {
                    return;
                }
                UFOGame.Instance.StartNewRound();
                Destroy(this.gameObject);
            }  
        }
    }
}
