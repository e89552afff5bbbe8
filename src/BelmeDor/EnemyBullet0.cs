/*
 * Enemy projectile that hits Player-tagged colliders at 30 units per second, with no hit effect.
 */
using UnityEngine;

namespace BelmeDor {
    public class EnemyBullet0 : Bullet
    {
        protected override void build()
        {
            base.build();
            targetTag = Tags.Player;
            m_Speed = 30;
        }
    }
}
