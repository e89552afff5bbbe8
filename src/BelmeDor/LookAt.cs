/*
 * Each frame sets this object's rotation to the target's rotation followed by a fixed offset
 * turning the up axis onto Normal; with no target it keeps its last rotation.
 */
using BelmeDor;
using UnityEngine;

namespace BelmeDor
{
    public class LookAt : MonoBehaviour
    {
        public GameObject target;
        public Vector3 Normal = new Vector3(0, 1, 0);
        Quaternion direction;

        // Use this for initialization
        void Start()
        {
            direction = Quaternion.FromToRotation(new Vector3(0, 1, 0), Normal);
        }

        // Update is called once per frame
        void Update()
        {
            if (target == null)
            {
                return;
            }
            transform.rotation = target.transform.rotation * direction;
        }
    }
}
