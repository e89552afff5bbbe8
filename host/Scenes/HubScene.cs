/*
 * Builds the IN11 hub scene and, separately, its panel prefabs. The scene step creates named
 * objects: GameManager with audio, GameStart and GameAdapter; a canvas whose GuiCamera parents the
 * panel slots; an AR canvas with a camera-feed image; and EventSystem and Pool. The prefab step
 * makes one UI/<type> prefab per panel class, holding the buttons, labels and images that panel
 * uses.
 */
using BelmeDor;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The AR games hub (IN11, loaded by the lobby on top of Main): the objects GameManager and UIManager
    /// look up, GameStart on "GameManager", the lobby's GameAdapter, and the UI/&lt;PanelName&gt; prefabs.
    /// </summary>
    public static class HubScene
    {
        [Scene("IN11")]
        public static void Build()
        {
            var manager = Obj("GameManager");
            manager.AddComponent<AudioSource>();
            manager.AddComponent<GameStart>();
            manager.AddComponent<GameAdapter>();

            var canvas = Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            var gui = Ui("GuiCamera", canvas);
            gui.AddComponent<Camera>();
            gui.AddComponent<AudioListener>();
            // Panel, PopPanel and HubPanel start empty under GuiCamera; Loding sits one level
            // deeper, under Temp.
            Ui("Panel", gui); Ui("PopPanel", gui); Ui("HubPanel", gui);
            Ui("Loding", Ui("Temp", gui));

            // ARCamera sits under its own ARCanvas, apart from the GUI canvas, and its child image
            // shows the device camera through ShowCamTexture.
            var arCamera = Obj("ARCamera", Ui("ARCanvas", null));
            arCamera.AddComponent<Camera>();
            var camImg = Ui("MobileCamImg", arCamera);
            camImg.AddComponent<RawImage>();
            camImg.AddComponent<ShowCamTexture>();
            // EventSystem and Pool get no components here, only their names.
            Obj("EventSystem");
            Obj("Pool");
        }

        /// <summary>
        /// Runs under the Prefabs attribute instead of a Scene name, and each Panel call below
        /// yields one UI panel prefab.
        /// </summary>
        [Prefabs]
        static void Panels()
        {
            Panel<MainPanel>(p => { Btn("BtnFishGame", p); Btn("BtnJetGame", p); Btn("BtnAlientGame", p); Btn("BtnUFOGame", p); });
            Panel<ChoseRoundPanel>(p =>
            {
                Btn("BtnBack", p);
                var rounds = Ui("Rounds", p);
                // Rounds holds buttons Round1 to Round8, numbered from 1.
                for (int i = 1; i <= 8; i++) Btn("Round" + i, rounds);
            });
            Panel<FishGamePanel>(p => { Texts(p, "TxtScore", "TxtTime", "TxtBulletNum"); Btn("BtnQuit", p); });
            Panel<JetGamePanel>(p =>
            {
                Texts(p, "TxtScore", "TxtTimer", "TxtBulletNum");
                Img("HpSlider", p);
                Btn("BtnBack", p);
                var map = Ui("MiniMap", p);
                // The mini-map carries MapController, with InnerMap, MarkerGroup and MapArrow on
                // its three children.
                map.AddComponent<MapController>();
                Img("InnerMap", map).gameObject.AddComponent<InnerMap>();
                Ui("MarkerGroup", map).AddComponent<MarkerGroup>();
                Img("MapArrow", map).gameObject.AddComponent<MapArrow>();
            });
            Panel<UFOGamePanel>(p =>
            {
                Texts(p, "TxtRound", "TxtBullet", "TxtScore", "CountDown");
                var energy = Ui("Energy", p);
                // Energy1 to Energy7 are images under Energy, as Star1 to Star3 are under Stars
                // below.
                for (int i = 1; i <= 7; i++) Img("Energy" + i, energy);
                Btn("BtnQuit", p);
            });
            Panel<CompletePopPanel>(p =>
            {
                Btn("BtnHome", p); Btn("BtnRestart", p); Btn("BtnNext", p);
                var stars = Ui("Stars", p);
                for (int i = 1; i <= 3; i++) Img("Star" + i, stars);
                Label("Score", p);
            });
            Panel<QuitPanel>(p =>
            {
                // ClickFunctions sits on the QuitPanel itself, and both buttons call into it.
                var click = p.AddComponent<ClickFunctions>();
                Btn("BtnCancel", p, click, "ClickPopCancel");
                Btn("BtnConfirm", p, click, "ClickPopConfirm");
            });
            Panel<AlientGamePanel>(p => { Texts(p, "TxtScore", "TxtWave", "TxtPlayerHp"); Btn("BtnBack", p); });
            Panel<AlientEndPanel>(p => { Texts(p, "TxtScore", "TxtWave"); Btn("BtnAgain", p); Btn("BtnBack", p); });
        }

        // a panel prefab UI/<its type name>: the panel script on a UI root, its parts as Init finds them
        static void Panel<T>(System.Action<GameObject> parts) where T : Panel
        {
            // For MainPanel the prefab path is UI/MainPanel. The transform is replaced for UI
            // first, then the panel script is added, and only then are the parts built under it.
            Prefab("UI/" + typeof(T).Name, p => { p.ReplaceTransformForUi(); p.AddComponent<T>(); parts(p); });
        }

        /// <summary>
        /// One label per name, in the order given, all under parent.
        /// </summary>
        static void Texts(GameObject parent, params string[] names) { foreach (var n in names) Label(n, parent); }
    }
}
