/*
 * Player projectile that hits Enemy-tagged colliders at 20 units per second. On a hit it plays a
 * splash from a shared pool: it reuses a finished particle system under the pool transform or
 * creates the effect prefab there, moves it to the bullet and restarts it.
 */
using UnityEngine;

namespace BelmeDor {
    public class FishBullet0 : Bullet
    {
        protected override void build()
        {
            base.build();
            targetTag = Tags.Enemy;
            m_EffectPool = GameManager.Instance.GetPool("WaterBulletEffectPool");
            m_HitEffect = Resources.Load<GameObject>("Prefabs/BulletEffect/FishBulletEffect");
            m_Speed = 20;
        }
        protected override void showEffect()
        {
            base.showEffect();
            GameObject targetobj = null;
            // Only active systems are returned, so an effect deactivated elsewhere is never
            // reused; when several are finished, the last one found wins.
            ParticleSystem[] psArr = m_EffectPool.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in psArr)
            {
                if (!ps.IsAlive())
                {
                    targetobj = ps.gameObject;
                }
            }
            if (targetobj == null)   //如果当前没有可复用的特效，实例化
            {
                targetobj = Instantiate(m_HitEffect, m_EffectPool);
            }
            targetobj.transform.position = transform.position;
            targetobj.SetActive(false);      //先隐藏再显示，强制特效从头开始播放……不然的话特效只在第一次播放
            targetobj.SetActive(true);
        }
    }
}
