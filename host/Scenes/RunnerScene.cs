using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The runner: a floor, lane 0 along +z (Go, gold, traps, a low yellow block under the line of sight), the End line across all lanes,
    /// six more lanes to teleport to (TpPosition), the player with its view, the gold count and the menu.
    /// </summary>
    public static class RunnerScene
    {
        [Scene("Runner")]
        public static void Build()
        {
            Obj("Ground", null, new Vector3(0, -0.5f, 30)).Collider<BoxCollider>(new Vector3(80, 1, 80));
            GameObject Mark(string name, Vector3 at, Vector3 size)
            {
                var go = Obj(name, null, at);
                go.tag = name;
                go.Collider<BoxCollider>(size, true);
                return go;
            }
            Mark("Go", new Vector3(0, 1.5f, 3), Vector3.one);
            Mark("Gold", new Vector3(0, 1.5f, 6), Vector3.one).Add<Gold>(g => g.Speed = 90);
            Mark("GravityTrap", new Vector3(2, 3, 12), Vector3.one);
            Mark("DD", new Vector3(0, 1.5f, 16), Vector3.one);
            Obj("Plank", Mark("VanishTrap", new Vector3(0, 1.5f, 22), Vector3.one), new Vector3(0, -1.4f, 0)).SetActive(false);
            Mark("Yellow", new Vector3(0, 0.5f, 45), Vector3.one);
            Mark("End", new Vector3(0, 1.5f, 60), new Vector3(70, 3, 1));
            var tp = new Transform[6];
            for (int i = 0; i < 6; i++) tp[i] = Obj("TpPosition" + i, null, new Vector3(i < 3 ? -30 + 10 * i : 10 * (i - 2), 2, 30)).transform;

            var canvas = Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            Label("GoldNum", canvas).gameObject.AddComponent<UIShow>();
            var menu = Ui("menu", canvas, false);

            // starts above the floor; the pull down settles it
            var player = Obj("Player", null, new Vector3(0, 2, 0));
            player.AddComponent<CharacterController>();
            var cam = Obj("Camera", player, new Vector3(0, 0.5f, 0));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            var sound = player.AddComponent<AudioSource>();
            sound.clip = Resources.Load<AudioClip>("Sound/Gold");
            sound.playOnAwake = false;
            player.AddComponent<GoldMusice>();
            player.Add<global::Player>(p => { p.TpPosition = tp; p.menu = menu; p.Speed = 4; });
            Btn("Restart", menu, player.AddComponent<GameAdapter>(), "restartGame");
        }
    }
}
