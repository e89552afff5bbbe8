using BelmeDor;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The AR hub's fish capture round, loaded on top of IN11 by GameManager (its HUD panel, pools and
    /// the AR camera are the hub's), and the prefabs FishGame, Player and FishBullet0 load.
    /// </summary>
    public static class FishScene
    {
        [Scene("FishGame")]
        public static void Build()
        {
            // the player's view at the origin (the fish swim round it), the gun's muzzle in front of it
            var player = Obj("Player");
            player.tag = "MainCamera";
            player.AddComponent<Camera>();
            player.AddComponent<AudioSource>();
            player.AddComponent<BelmeDor.Player>();
            Obj("Muzzle0", player, new Vector3(0, 0, 1));
            // bullets that leave it are done
            var wall = Obj("Wall");
            wall.tag = "Wall";
            wall.Collider<BoxCollider>(Vector3.one * 100, true);
        }

        [Prefabs]
        static void Prefabs()
        {
            for (int i = 1; i <= 16; i++)
                Prefab("Prefabs/Fishes/Fish" + i, f => { f.tag = "Enemy"; f.Collider<BoxCollider>(Vector3.one * 2); });
            Prefab("Prefabs/Bullets/FishBullet0", b => { b.tag = "Bullet"; b.Collider<SphereCollider>(Vector3.zero, true); b.AddComponent<FishBullet0>(); });
            Prefab("Prefabs/BulletEffect/FishBulletEffect", e => e.AddComponent<ParticleSystem>());
            Prefab("Prefabs/Explosion/Score", e => e.AddComponent<ParticleSystem>());
        }
    }
}
