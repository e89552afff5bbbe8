using BelmeDor;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The AR hub's jet war and UFO shoot rounds, loaded on top of IN11 by GameManager (their HUD panels,
    /// pools and the AR camera are the hub's), and the prefabs JetGame, UFOGame, Player and EnemyAI load.
    /// </summary>
    public static class JetUfoScene
    {
        [Scene("JetGame")]
        public static void Jet()
        {
            // the jets fly round the player; an enemy bullet that touches it costs it HP
            var player = Player();
            player.Collider<BoxCollider>(Vector3.one);
            Wall(200);
        }

        [Scene("UFOGame")]
        public static void Ufo()
        {
            // the UFO waits in front of the player, then flies from the left (FireGamePos) to the right (EndPos) and on out of the Wall,
            // which holds both however the player turns
            var player = Player();
            Obj("Rotate", Obj("StratGameObj", player, new Vector3(0, -1, 5)));
            Obj("Rotate", Obj("FireGamePos", player, new Vector3(-12, 2, 12)));
            Obj("EndPos", player, new Vector3(12, 2, 12));
            Obj("UFOPool");
            Wall(38);
        }

        // the player (tagged Player, which enemy bullets hit) at the origin, with the gun's muzzle in front of it, on the
        // phone's view (the main camera, which the phone turns)
        static GameObject Player()
        {
            var view = Obj("View");
            view.tag = "MainCamera";
            view.AddComponent<Camera>();
            var p = Obj("Player", view);
            p.tag = Tags.Player.ToString();
            p.AddComponent<Camera>();
            p.AddComponent<AudioSource>();
            p.AddComponent<BelmeDor.Player>();
            Obj("Muzzle0", p, new Vector3(0, 0, 1));
            return p;
        }

        // bullets (and the UFO) that leave it are done
        static void Wall(float size)
        {
            var wall = Obj("Wall");
            wall.tag = "Wall";
            wall.Collider<BoxCollider>(Vector3.one * size, true);
        }

        [Prefabs]
        static void Prefabs()
        {
            Prefab("Prefabs/Jets/Jet1", JetPrefab);
            Prefab("Prefabs/Jets/Jet2", JetPrefab);
            Prefab("Prefabs/Jets/Jet3", JetPrefab);
            Prefab("Prefabs/Bullets/JetBullet0", b => Shot(b, "Bullet").AddComponent<JetBullet0>());
            Prefab("Prefabs/Bullets/EnemyBullet0", b => Shot(b, "EnemyBullet").AddComponent<EnemyBullet0>());
            Prefab("Prefabs/Bullets/UFOBullet0", b => Shot(b, "Bullet").AddComponent<Bullet>());
            Prefab("Prefabs/UFO/UFO", u => { u.Collider<BoxCollider>(new Vector3(3, 1, 3)); u.AddComponent<UFOroate>(); });
            Prefab("Prefabs/Explosion/Explosion1", e => e.AddComponent<ParticleSystem>());
            Prefab("Prefabs/Explosion/Explosion2", e => e.AddComponent<ParticleSystem>());
        }

        // a jet: two guns, a health bar over it (Blood/FightRoleUIPanel/Blood/Progress, 500 wide at full health) and a mini-map marker
        static void JetPrefab(GameObject j)
        {
            j.tag = "Enemy";
            j.Collider<BoxCollider>(new Vector3(3, 1, 3));
            j.AddComponent<AudioSource>();
            j.AddComponent<MapMarker>();
            Obj("Muzzle0", j, new Vector3(-1, 0, 1.5f));
            Obj("Muzzle1", j, new Vector3(1, 0, 1.5f));
            var blood = Ui("Blood", j);
            blood.AddComponent<Canvas>();
            var panel = Ui("FightRoleUIPanel", blood);
            panel.AddComponent<LookAt>();
            Img("Progress", Ui("Blood", panel)).GetComponent<RectTransform>().sizeDelta = new Vector2(500, 20);
        }

        static GameObject Shot(GameObject b, string tag)
        {
            b.tag = tag;
            b.Collider<BoxCollider>(Vector3.one * 0.5f, true);
            return b;
        }
    }
}
