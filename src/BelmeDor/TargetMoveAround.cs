using UnityEngine;

namespace BelmeDor
{
    public class TargetMoveAround : MonoBehaviour
    {

        private int hp = 5;
        private float speed = 10.0f;
        private Vector3 certernPos = Vector3.zero;
        private bool isClockwise = true;
        // Use this for initialization
        void Start()
        {
            // The circle's centre is taken once at start from the object named "Camrea".
            certernPos = GameObject.Find("Camrea").transform.position;
            initMoveAround();
        }

        private void initMoveAround()
        {
            Vector3 distance = transform.position - certernPos;
            //用向量的点乘判断是否垂直，即向量与（1，0，z） 垂直
            Vector3 offsetXZ = new Vector3(distance.x, 0, distance.z);
            // Picks the horizontal direction that is perpendicular to the offset from the centre,
            // so the target starts out heading tangentially; with no z offset that is along z.
            float z = -(offsetXZ.x * (distance.z >= 0 ? 1 : -1)) / offsetXZ.z;
            Vector3 dir = offsetXZ.z == 0 ? new Vector3(0, 0, offsetXZ.x >= 0 ? -1 : 1) : new Vector3((distance.z >= 0 ? 1 : -1), 0, z);
            isClockwise = Random.Range(0,2)>0 ? true : false;
            transform.forward = (dir * (isClockwise ? 1 : -1));
        }

        // Update is called once per frame
        void Update()
        {

            // Orbits around the vertical axis at speed degrees per second, in the chosen
            // direction.
            transform.RotateAround(certernPos, Vector3.up, speed * Time.deltaTime * (isClockwise ? 1 : -1));

        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == Tags.Bullet.ToString())
            {
                Debug.Log("==========");
                // A bullet takes one HP; the hit after HP reaches zero disables the object, so 5
                // HP takes six hits.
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
