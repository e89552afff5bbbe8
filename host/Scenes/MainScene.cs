/*
 * Builds the lobby scene Main: a camera, three manager objects and a lobby canvas holding the
 * cover-flow carousel, status panels and score panel. It also makes a push-info prefab and
 * MainControl, which receives all of these through its fields, along with the default game lists
 * and the domain-config address. Game cards come from a prefab that Card builds.
 */
using BelmeDor;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The lobby: MainControl and the UI objects it holds, the carousel, the score panel, the gun and platform bridges, analytics.</summary>
    public static class MainScene
    {
        [Scene("Main")]
        public static void Build()
        {
            var cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();

            Obj("BluetoothManager").AddComponent<BluetoothManager>();
            Obj("GameFactory").AddComponent<GameFactory>();
            Obj("UmengManager").AddComponent<UmengManager>();

            var canvas = Ui("LobbyCanvas", null);
            canvas.AddComponent<Canvas>();
            var coverFlowUI = Ui("CoverFlowUI", canvas);
            var coverFlow = Ui("CoverFlow", coverFlowUI);
            // The card prefab is built once by Card and handed to CoverFlow as cardPrefab.
            coverFlow.Add<CoverFlow>(c => c.cardPrefab = Asset("GameCard", Card));
            var ui = Ui("UI", canvas);
            var bok = Img("bok", ui).gameObject;
            var bnok = Img("bnok", ui).gameObject;
            var loading = Ui("loadingUI", canvas);
            // Lang holds both the Chinese and the English loading text for this label.
            Label("Text", loading).gameObject.Add<Lang>(l => { l.ChineseText = "加载中..."; l.EnglishText = "Loading..."; });
            // The panels created with false (update, push info, BLE check, return, gyro warning,
            // game over) start inactive.
            var update = Ui("updateUI", canvas, false);
            Btn("BtnUpdate", update);
            var push = Ui("pushInfoUI", canvas, false);
            var ble = Ui("BleCheckUI", canvas, false);
            var returnUI = Ui("returnUI", canvas, false);
            var leave = returnUI.AddComponent<leaveGameButton>();
            // Return calls leavegame on the leaveGameButton on the same panel.
            Btn("BtnReturn", returnUI, leave, "leavegame");
            var gyro = Ui("gyroWarning", canvas, false);
            var gameOver = Ui("gameOverUI", canvas, false);
            Label("Text", gameOver, "Game Over");
            var score = Ui("ScorePanel", canvas);
            Label("ThisScore", score);
            Label("BestScore", score);
            score.AddComponent<highscoremanager>();

            var pushPrefab = Asset("PushInfo", p =>
            {
                p.ReplaceTransformForUi();
                p.AddComponent<RawImage>();
                Btn("Button", p);
            });

            Obj("MainControl").Add<MainControl>(m =>
            {
                m.loadingUI = loading; m.CoverFlowControl = coverFlow; m.CoverFlowUI = coverFlowUI; m.UI = ui;
                m.updateUI = update; m.pushInfoUI = push; m.BleCheckUI = ble; m.returnUI = returnUI;
                m.bok = bok; m.bnok = bnok; m.gyroWarning = gyro; m.pushInfoPrefab = pushPrefab; m.gameOverUI = gameOver;
                // Six language lists are stored, but GameLists only tells CN apart, so the EN, JA,
                // RU, KO and ES strings are identical.
                m.DEFAULTCNJSON = GameLists.Json("CN"); m.DEFAULTENJSON = GameLists.Json("EN"); m.DEFAULTJAJSON = GameLists.Json("JA");
                m.DEFAULTRUJSON = GameLists.Json("RU"); m.DEFAULTKOJSON = GameLists.Json("KO"); m.DEFAULTESJSON = GameLists.Json("ES");
                // The address is built from Setup.CdnUrl, so Setup.Start must have run first; it
                // ends in domain_config.json on the loopback server.
                m.Set("DOMAIN_CFG_URL", Setup.CdnUrl + "domain_config.json");
            });
        }

        // A game card: its name, icon, start button and download bar (gameinfo looks them up).
        static void Card(GameObject card)
        {
            card.ReplaceTransformForUi();
            card.tag = "GameItem";
            Label("Name", card);
            card.AddComponent<RawImage>();
            var start = Ui("BtnStart", card);
            start.AddComponent<Image>();
            var starter = start.AddComponent<startGameButton>();
            // The start button's click calls startgame on the startGameButton on the same object.
            start.AddComponent<Button>().onClick.AddPersistentListener(starter, "startgame");
            var bar = Ui("Progress Bar", card);
            // The download bar runs from 0 to 100, with the downloadSize label as its child.
            bar.AddComponent<Slider>().maxValue = 100;
            Label("downloadSize", bar);
        }
    }
}
