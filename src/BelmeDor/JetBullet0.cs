/*
 * Player projectile that hits Enemy-tagged colliders at 50 units per second, with no hit effect.
 */
using UnityEngine;

namespace BelmeDor {
    public class JetBullet0 : Bullet
    {
        protected override void build()
        {
            base.build();
            targetTag = Tags.Enemy;
            m_Speed = 50;
        }
    }
}
