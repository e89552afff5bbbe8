/*
 * Builds the Zombie scene: a player at (20, 1, 20) whose camera holds the gun, muzzle and Zidan,
 * and a HUD canvas. An inactive fail panel is shared by PlayerHp and zombie_01.Player, and
 * Mannager gets a zombie prefab with separate body and head colliders.
 */
using UnityEngine;
using UnityEngine.AI;
using static Host.Build;

namespace Host
{
    /// <summary>The zombie game: the player (view, gun, magazine, health), the HUD, the fail screen and Mannager with its zombie prefab.</summary>
    public static class ZombieScene
    {
        [Scene("Zombie")]
        public static void Build()
        {
            // the player stands between Mannager's two spawn areas, facing +z
            var player = Obj("Player", null, new Vector3(20, 1, 20));
            player.tag = "Player";
            // The camera sits 0.6 above the player, and the muzzle below is 0.5 ahead of the gun.
            var cam = Obj("Camera", player, new Vector3(0, 0.6f, 0));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            var gun = Obj("Gun", cam, new Vector3(0.3f, -0.3f, 0.5f));
            gun.AddComponent<Animator>();
            var muzzle = Obj("Muzzle", gun, new Vector3(0, 0, 0.5f));
            Obj("Zidan", gun).AddComponent<zombie_01.Zidan>();

            var canvas = Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            Img("_Hp", canvas);
            Img("ZombieUI", canvas);
            Label("Kill", canvas).gameObject.AddComponent<Num>();
            Ui("win", canvas);
            var fail = Ui("fail", canvas, false);

            // The shot sound on the player loads from Sound/Gun and does not play on start.
            var shot = player.AddComponent<AudioSource>();
            shot.clip = Resources.Load<AudioClip>("Sound/Gun");
            shot.playOnAwake = false;
            player.AddComponent<GameAdapter>();
            player.Add<PlayerHp>(h => h.fail = fail);
            player.Add<zombie_01.Player>(p =>
            {
                p.shoot = muzzle.transform; p.fail = fail;
                // The four effect assets get an empty setup, so nothing is added to them here.
                p.Fire = Asset("Fire", _ => { }); p.DHit = Asset("DHit", _ => { }); p.DHead = Asset("DHead", _ => { }); p.ShootZombie = Asset("ShootZombie", _ => { });
            });

            // body and head colliders, the head above the body
            var zombie = Asset("Zombie", z =>
            {
                z.tag = "Zombie";
                z.Collider<BoxCollider>(new Vector3(1, 2, 1));
                z.AddComponent<NavMeshAgent>();
                z.AddComponent<Animator>();
                z.AddComponent<zombie_01.Zombie>();
                var head = Obj("Head", z, new Vector3(0, 1.5f, 0));
                // The head has its own 1x1x1 collider at 1.5 up, apart from the 1x2x1 body
                // collider, and its Head tag tells the two apart.
                head.tag = "Head";
                head.Collider<BoxCollider>(Vector3.one);
            });
            Obj("Mannager").Add<Mannager>(m => { m.Zombie = zombie; m.Num = 1; });
        }
    }
}
