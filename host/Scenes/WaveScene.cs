/*
 * Builds the WaveDefence scene. The player at the origin carries a camera with mouse look, a gun
 * with a laser and a bullet spawn point. The canvas holds the hurt effect, wave text and the lose
 * and win panels. GameControl gets the enemy prefab, four spawn points and six waves, while
 * PlayerControl on the same object gets the HUD labels, bullet prefab and gun animator, and both
 * panels' buttons call PlayerControl.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using static Host.Build;

namespace Host
{
    /// <summary>The wave defence game: GameControl (waves, and the player's PlayerControl), the player's view and gun, the UI, four spawn points.</summary>
    public static class WaveScene
    {
        [Scene("WaveDefence")]
        public static void Build()
        {
            // the player stands at the origin facing +z, the spawn points ahead; the mouse turns the view
            var player = Obj("Player");
            player.tag = "Player";
            var cam = Obj("Camera", player, new Vector3(0, 1.5f, 0));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.Add<MouseLook>(m => m.body = player.transform);
            var gun = Obj("Gun", cam, new Vector3(0.3f, -0.3f, 0.5f));
            var laser = Obj("Laser", gun);
            // The bullet spawn point hangs off the camera, not the gun, 0.5 ahead of it.
            var muzzle = Obj("SpawnBulletPos", cam, new Vector3(0, 0, 0.5f));

            var canvas = Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            var hurt = Img("HurtEffect", canvas);
            hurt.gameObject.SetActive(false);
            var wave = Label("WaveText", canvas);
            var lose = Ui("GameOverPlane", canvas, false);
            var win = Ui("GameWinPlane", canvas, false);

            var spawns = new List<Transform>();
            foreach (var p in new[] { new Vector3(-0.4f, 0, 20), new Vector3(0.4f, 0, 20), new Vector3(-0.4f, 0, 30), new Vector3(0.4f, 0, 30) })
                spawns.Add(Obj("SpawnPos" + spawns.Count, null, p).transform);

            var bullet = Asset("Bullet", b =>
            {
                b.transform.localScale = Vector3.one * 0.2f;
                b.AddComponent<SphereCollider>().isTrigger = true;
                b.AddComponent<Rigidbody>().isKinematic = true;
                b.AddComponent<PlayerBullet>();
            });
            var enemy = Asset("Enemy", e =>
            {
                e.tag = "Enemy";
                // The capsule centre is raised 1 unit above the enemy's origin.
                e.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
                e.AddComponent<NavMeshAgent>();
                e.AddComponent<Animator>();
                e.AddComponent<AudioSource>();
                e.Add<EnemyControl>(c =>
                {
                    c.Effect = Asset("HitEffect", h => h.AddComponent<ParticleSystem>());
                    // Three clips named Run, Attack and Dead; only Dead has a length set, 1.5.
                    c.Animations = new[] { new AnimationClip { name = "Run" }, new AnimationClip { name = "Attack" }, new AnimationClip { name = "Dead", length = 1.5f } };
                });
            });

            var control = Obj("GameControl");
            control.AddComponent<GameAdapter>();
            // PlayerControl is kept in pc because the panel buttons at the end call it.
            var pc = control.Add<PlayerControl>(p =>
            {
                p.HPText = Label("HPText", canvas); p.HPImage = Img("HPImage", canvas); p.BulletText = Label("BulletText", canvas);
                p.AttackText = Label("AttackText", canvas); p.Txt_AddBulletOrAtk = Label("TitleText", canvas); p.HurtEffect = hurt;
                p.SpawnBulletPos = muzzle.transform; p.Bullet = bullet; p.laser = laser; p._Animator = gun.AddComponent<Animator>(); p.GameOverPlane = lose;
            });
            // W fills SpawnEnemysTime, WaveEnemys, Attack and Health in that order.
            WaveItem W(float time, int count, int attack, int health) { return new WaveItem { SpawnEnemysTime = time, WaveEnemys = count, Attack = attack, Health = health }; }
            control.Add<GameControl>(g =>
            {
                g.WavaUI = wave; g.Enemy = enemy; g.SpawnPos = spawns.ToArray(); g.GameWinPlane = win;
                // The waves grow harder; the third, W(1.5f, 5, 7, 20), has time 1.5, 5 enemies,
                // attack 7 and health 20.
                g.item = new List<WaveItem> { W(2, 3, 5, 10), W(2, 4, 6, 15), W(1.5f, 5, 7, 20), W(1.5f, 6, 8, 25), W(1, 7, 9, 30), W(1, 8, 10, 40) };
            });
            foreach (var panel in new[] { lose, win })
            {
                // The win panel's title uses the key Congratulation and the lose panel's uses
                // Lose; both panels get Again and Exit, calling ClickToAgain and ClickToExit.
                Label("Title", panel).gameObject.Add<LocalizationText>(t => t.key = panel == win ? "Congratulation" : "Lose");
                Btn("Again", panel, pc, "ClickToAgain");
                Btn("Exit", panel, pc, "ClickToExit");
            }
        }
    }
}
