/*
 * Builds both box-game scenes in code. The menu is a canvas with a UIMenu and four buttons. The
 * round has a shooter camera, a GameMgr, a UI canvas with show, damage and game-over panels, and a
 * BoxInsCtrl that spawns copies of a box prefab between two marker points. Both canvases carry a
 * GameAdapter.
 */
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The box game: its menu (build scene 1) and its round (build scene 2).</summary>
    public static class BoxScene
    {
        [Scene("BoxMenu")]
        public static void Menu()
        {
            var canvas = Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GameAdapter>();
            var menu = canvas.AddComponent<UIMenu>();
            // The three difficulty buttons call SelectMode on the menu with 0, 1 and 2; Exit calls
            // ExitApp with no argument.
            Btn("Easy", canvas, menu, "SelectMode", 0);
            Btn("Normal", canvas, menu, "SelectMode", 1);
            Btn("Hard", canvas, menu, "SelectMode", 2);
            Btn("Exit", canvas, menu, "ExitApp");
        }

        [Scene("BoxGame")]
        public static void Game()
        {
            var cam = Obj("Main Camera", null, new Vector3(0, 3, -10));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<BoxShooter>();

            var mgr = Obj("GameMgr").AddComponent<GameMgr>();
            var canvas = Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GameAdapter>();
            var show = Ui("GameShowPanel", canvas);
            var damage = Img("GetDamagePanel", canvas).gameObject;
            damage.AddComponent<Animation>();
            // The game-over panel is created inactive, and its Back button calls BackToMenu on the
            // UIGame built just below.
            var over = Ui("GameOverPanel", canvas, false);
            var ui = canvas.Add<UIGame>(u =>
            {
                u.textTimeLeft = Label("TimeLeft", show); u.textHp = Label("Hp", show, "Hp : 100/100");
                // The chained assignment gives UIGame's textScore and GameMgr's scoret the same
                // Text.
                u.textScore = mgr.scoret = Label("Score", show); u.textGameOver = Label("GameOver", over);
                u.gameShowPanel = show; u.getDamagePanel = damage; u.gameOverPanel = over;
            });
            Btn("Start", show, mgr, "start");
            Btn("Back", over, ui, "BackToMenu");

            // boxes appear inside posA..posB, in front of the camera
            var posA = Obj("PosA", null, new Vector3(-8, 0, 10));
            var posB = Obj("PosB", null, new Vector3(8, 8, 20));
            // The explosion asset is made before the box, so every box's exp field can point at
            // it.
            var exp = Asset("Explosion", e => e.AddComponent<ParticleSystem>());
            var box = Asset("Box", b =>
            {
                b.tag = "Box";
                b.AddComponent<Rigidbody>();
                b.AddComponent<BoxCollider>();
                b.AddComponent<Box>().exp = exp;
            });
            // BoxInsCtrl gets the two marker transforms as its bounds and a one-element prefab
            // array.
            Obj("BoxInsCtrl").Add<BoxInsCtrl>(c => { c.posA = posA.transform; c.posB = posB.transform; c.boxes = new[] { box }; });
        }
    }
}
