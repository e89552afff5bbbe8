using System.Linq;
using Assets.Scripts;
using BelmeDor;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The alien shoot game, loaded by the AR hub: the round (player with its gun, waves, HUD labels, the fade kept across loads) and the end screen.</summary>
    public static class AlienScene
    {
        [Scene("AlientGame")]
        public static void Game()
        {
            var skin = new GUISkin { name = "AlienSkin" };
            // the player's own view and listener: the hub's AR camera renders nothing and its listener is off
            var player = Obj("Player");
            player.tag = "MainCamera";
            player.AddComponent<Camera>();
            player.AddComponent<AudioListener>();
            var status = player.AddComponent<Status>();
            player.Add<GunUI>(g => g.skin = skin);
            var muzzle = Obj("Muzzle", player, new Vector3(0, 0, 0.5f));
            player.Add<GunShooter>(g => { g.Bullet = Asset("BulletJs", Bullet); g.Muzzle = muzzle.transform; });
            player.AddComponent<AlientGamePlayer>();

            var js = Obj("AlientGameJs");
            js.Add<AlientGameJs>(j => j.player = status);
            js.Add<Fadein>(f => f.FadeTexture = new Texture2D(1, 1) { name = "Fade" });

            // the enemies come straight at the gun
            var waves = Obj("WaveManager");
            waves.Add<WaveManager>(w =>
            {
                w.Enemies = new[] { Asset("Alien", Alien) };
                w.SpawnPoints = new[] { 15, 20, 25 }.Select(z => Obj("SpawnPoint", waves, new Vector3(0, 0, z)).transform).ToArray();
            });

            var ui = Obj("GameUI");
            var label = ui.Add<LabelText>(l => l.skin = skin);
            ui.Add<GameUI>(g => { g.skin = skin; g.TextLabel = label; });
        }

        [Scene("AlientEnd")]
        public static void End()
        {
            Obj("FinalScoreMenu").Add<FinalScoreMenu>(f => f.skin = new GUISkin { name = "AlienSkin" });
        }

        // A bullet's ray hits twice in its first frame (Start, then Update): two bullets kill it, and the first one's push shows.
        static void Alien(GameObject a)
        {
            a.tag = Tags.Enemy.ToString();
            a.Collider<BoxCollider>(new Vector3(1, 2, 1));
            a.Add<DamageManager>(d => d.HP = 300);
            a.Add<Rigidbody>(r => { r.useGravity = false; r.mass = 50; });
        }

        static void Bullet(GameObject b)
        {
            b.Add<BulletJs>(j => { j.ParticleHit = new[] { Asset("HitEffect", e => e.AddComponent<ParticleSystem>()) }; j.HitTagLists = new[] { Tags.Enemy.ToString() }; });
            b.Add<Rigidbody>(r => r.useGravity = false);
        }
    }
}
