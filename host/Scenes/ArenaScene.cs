using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The robot arena: the player's view at the origin (Health, the shot, the crosshair), ArenaControl with four spawn points and the robot prefab, the kill count, the start button and the menu shown at 0 HP.</summary>
    public static class ArenaScene
    {
        [Scene("Arena")]
        public static void Build()
        {
            var ui = Ui("ArenaUI", null);
            ui.AddComponent<Canvas>();
            var menu = Ui("Menu", ui, false);

            var player = Obj("Player");
            player.tag = "MainCamera";
            player.AddComponent<Camera>();
            player.AddComponent<ArenaShooter>();
            player.Add<Health>(h => h.menu = menu);
            player.Add<Crosshair>(c => c.crosshairTexture = new Texture2D(64, 64) { name = "crosshair" });

            var robot = Asset("Robot", r => { r.AddComponent<Robot>(); r.Collider<BoxCollider>(new Vector3(1, 2, 1)); });
            var arena = Obj("ArenaControl");
            var adapter = arena.AddComponent<GameAdapter>();
            var control = arena.Add<ArenaControl>(a =>
            {
                a.robotPrefab = robot;
                a.spawns = new[] { new Vector3(0, 0, 20), new Vector3(20, 0, 0), new Vector3(0, 0, -20), new Vector3(-20, 0, 0) }
                    .Select((p, i) => Obj("Spawn" + i, arena, p).transform).ToArray();
            });

            Label("Kill", ui).gameObject.AddComponent<killCount>();
            var start = Btn("BtnStart", ui, control, "start");
            start.onClick.AddPersistentListener(start.gameObject, "SetActive", false);
            Label("Kills", menu).gameObject.AddComponent<killCount>().isMenu = true;
            Btn("BtnAgain", menu, adapter, "restartGame");
        }
    }
}
