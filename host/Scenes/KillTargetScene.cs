/*
 * Builds the kill-target menu and, through one shared method, six mode scenes that differ only in
 * three numbers. Each mode scene has a player whose view holds the camera, gun, mouse look and
 * shooter, and enemies that leave StartPoint along one of two paths. It also adds a top-down
 * mini-map camera and a HUD, then passes the mode's numbers to GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The kill-target game: the difficulty menu IN05 and the six mode scenes (one builder, each mode's values).</summary>
    public static class KillTargetScene
    {
        [Scene("IN05")]
        public static void Menu()
        {
            var menu = Ui("Menu", null);
            menu.AddComponent<Canvas>();
            menu.AddComponent<GameAdapter>();
            var m = menu.AddComponent<MenuManager>();
            // MenuManager wires its buttons itself in Start
            foreach (var (field, name) in new[] { ("easyButton", "Easy Mode"), ("normalButton", "Normal Mode"), ("midButton", "Mid Mode"),
                ("hardButton", "Hard Mode"), ("crazyButton", "Crazy Mode"), ("hellButton", "Hell Mode"), ("exitButton", "Exit") })
                m.Set(field, Btn(name, menu));
        }

        // targetCount, enemyMoveSpeed and enemyCreateSpeed (the longest wait between two enemies) of each mode
        static readonly Dictionary<string, (int target, float move, float create)> modes = new Dictionary<string, (int, float, float)>
        {
            // For example, "Hard Mode" gives 50 targets, move speed 12 and at most 3 between two
            // enemies.
            ["Easy Mode"] = (10, 3, 6), ["Normal Mode"] = (20, 5, 5), ["Mid Mode"] = (30, 8, 4),
            ["Hard Mode"] = (50, 12, 3), ["Crazy Mode"] = (80, 18, 2.5f), ["Hell Mode"] = (120, 25, 2),
        };

        /// <summary>
        /// One method is registered under all six names and receives the scene name, which must be
        /// a key of modes or the lookup at the end throws.
        /// </summary>
        [Scene("Easy Mode"), Scene("Normal Mode"), Scene("Mid Mode"), Scene("Hard Mode"), Scene("Crazy Mode"), Scene("Hell Mode")]
        public static void Mode(string scene)
        {
            var gm = Obj("GameManager").AddComponent<GameManager>();
            gm.gameObject.AddComponent<GameAdapter>();

            // the player at the origin facing the start point; the view turns with the mouse, shakes and holds the gun
            var player = Obj("Player");
            var view = Obj("View", player);
            view.tag = "MainCamera";
            var cam = view.AddComponent<Camera>();
            var gun = Obj("Gun", view);
            gun.Add<AudioSource>(a => { a.clip = Resources.Load<AudioClip>("Sound/Gun"); a.playOnAwake = false; });
            var look = view.Add<MouseLook>(l => l.body = player.transform);
            var shooter = view.Add<Shooter>(s => { s.gun = gun; s.shooter = view.transform; });
            // The player starts with 30 bullets and is linked to the look and shooter components
            // on its view.
            var pm = player.AddComponent<PlayerManager>().Set("mouseLook", look).Set("shooter", shooter).Set("bulletCount", 30);
            var top = Obj("MiniMapCamera", null, new Vector3(0, 100, 0));
            // Placed 100 units up and turned 90 degrees about x, the mini-map camera looks
            // straight down.
            top.transform.localRotation = Quaternion.Euler(90, 0, 0);

            // enemies start at StartPoint and walk one of the paths (children of Paths) to the player
            var start = Obj("StartPoint", null, new Vector3(0, 0, 60));
            var paths = Obj("Paths");
            // Two mirrored paths leave StartPoint at z 60: each runs A (0, 0, 40), then B at x -15
            // or 15 and z 20, then C (0, 0, 4) just in front of the player.
            foreach (var x in new[] { -15, 15 })
            {
                var p = Obj("Path", paths);
                Obj("A", p, new Vector3(0, 0, 40)); Obj("B", p, new Vector3(x, 0, 20)); Obj("C", p, new Vector3(0, 0, 4));
            }
            var enemy = Asset("Enemy", e => { e.AddComponent<Enemy>(); e.Collider<BoxCollider>(new Vector3(2, 2, 2)); });
            var em = paths.AddComponent<EnemyManager>().Set("startPoint", start.transform).Set("enemyPrefabs", new[] { enemy });

            var hud = Ui("HUD", null);
            hud.AddComponent<Canvas>();
            // The mini-map camera component is added to top here, and each icon prefab holds only
            // an Image.
            Ui("MiniMap", hud).AddComponent<MiniMapManager>().Set("_minimapCamera", top.AddComponent<Camera>()).Set("_playerCamera", cam)
                .Set("_playerIconPrefab", Asset("PlayerIcon", i => i.AddComponent<Image>())).Set("_enemyIconPrefab", Asset("EnemyIcon", i => i.AddComponent<Image>()))
                .Set("_tagPrefab", Asset("Tag", i => i.AddComponent<Image>()));
            var recticle = Img("Recticle", hud);
            ((RectTransform)recticle.transform).sizeDelta = new Vector2(150, 150);
            // The reticle is a 150x150 image whose own RectTransform is handed to RecticleUI as
            // recticleCrossRect.
            recticle.gameObject.Add<RecticleUI>(r => r.recticleCrossRect = (RectTransform)recticle.transform);
            var reload = Img("Reload", hud).gameObject;
            Label("Text", reload, "Reloading");
            reload.AddComponent<ReloadUI>();
            // the pips are the bar's children; the list is the bar's inspector value (OnValidate fills it only in the editor)
            void Pips(string name, GranuleType type, int count)
            {
                var bar = Ui(name, hud);
                var list = new List<GameObject>();
                // Pips are named "0" up to count - 1, so AR gets 0 to 14 and HP gets 0 to 9.
                for (int i = 0; i < count; i++) list.Add(Img(i.ToString(), bar).gameObject);
                bar.Add<GranuleUI>(g => g.mType = type).Set("hpContent", bar.transform).Set("list", list);
            }
            Pips("AR", GranuleType.AR, 15);
            Pips("HP", GranuleType.HP, 10);
            var progress = Ui("Progress", hud);
            progress.AddComponent<GameProgressUI>().Set("progress", progress.AddComponent<Slider>()).Set("text", Label("Text", progress));
            // the level title pops up
            var title = Label("Title", hud);
            title.gameObject.AddComponent<CanvasGroup>();
            title.gameObject.AddComponent<TextAnimation>();
            title.transform.localScale = Vector3.zero;
            // The result panel Menu starts inactive; its Back and Replay buttons call backToMenu
            // and replay on GameManager.
            var result = Ui("Menu", hud, false);
            result.AddComponent<Text>();
            Btn("Back", result, gm, "backToMenu");
            Btn("Replay", result, gm, "replay");

            var (target, move, create) = modes[scene];
            // _menu is assigned directly and the rest through Set by name, with the three mode
            // values last.
            gm._menu = result;
            gm.Set("levelTitle", title).Set("enemy", em).Set("player", pm).Set("targetCount", target).Set("enemyMoveSpeed", move).Set("enemyCreateSpeed", create);
        }
    }
}
