using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        //be sure to set object to inactive before instantiating, since some of its components run on enable
        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;


        private void Awake()
        {
            // The timeout counts from Awake, when the object first becomes active.
            Invoke("DestroyNow", m_TimeOut);
        }


        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                // Detached children stay in the scene and outlive this object.
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
