/*
 * Base behaviour for pooled projectiles. Shoot moves the bullet to a muzzle, copies its
 * orientation and activates it, and Update then moves it along its forward axis at m_Speed units
 * per second. Start calls build, where the shown subclasses set the target tag, the speed and any
 * hit effect. Touching an object with the target tag plays the effect if one is set, calls the hit
 * callback and deactivates the bullet. Leaving a Wall-tagged trigger also deactivates it, so the
 * pool can reuse it.
 */
using System;
using UnityEngine;

namespace BelmeDor
{
    public class Bullet : MonoBehaviour
    {
        protected bool m_Flying;
        protected float m_Speed = 100;
        protected Tags targetTag;
        protected Transform m_EffectPool;
        protected GameObject m_HitEffect;
        protected Action<GameObject> m_OnHit;

        protected virtual void showEffect() { }
        protected virtual void build() { }

        void Start()
        {
            build();
        }

        void Update()
        {
            if (m_Flying)
            {
                transform.position += m_Speed * transform.forward * Time.deltaTime;
            }
        }

        public void Shoot(Transform muzzle, Action<GameObject> onHit = null)
        {
            transform.position = muzzle.position;
            transform.forward = muzzle.forward;
            // Rotation is assigned last, so it replaces the forward set just above and also copies
            // the muzzle's roll.
            transform.rotation = muzzle.rotation;
            m_Flying = true;
            gameObject.SetActive(true);

            // A null onHit keeps the callback from an earlier Shoot, so a reused bullet goes on
            // calling the handler it was given before.
            if (onHit != null)
            {
                m_OnHit = onHit;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.tag == Tags.Wall.ToString())
            {
                m_Flying = false;
                gameObject.SetActive(false);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag != targetTag.ToString())
            {
                return;
            }
            if (m_HitEffect != null)
            {
                showEffect();
            }
            if (m_OnHit != null)
            {
                m_OnHit(other.gameObject);
            }
            gameObject.SetActive(false);
        }
    }
}
