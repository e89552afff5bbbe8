/*
 * Drives the alien round entered from a hub. Each test calls Enter (or EnterHub) first, then
 * advances frames with Run commands such as tick, wait, click, hold and gui. It then checks the
 * loaded scenes, the HUD and end-panel texts, the aliens found by the Enemy tag and the counters
 * on AlientGameJs. Kill gives each alien 300 damage, its full HP, so alien counts and scores can
 * be read right after. EndRound zeroes the player and waits past the fade, so the end panel can be
 * read straight after it.
 */
using System.Linq;
using System.Reflection;
using BelmeDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AlienTests : Play
    {
        /// <summary>
        /// Both paths end in a slash so that a child's name can be appended to form the full path.
        /// </summary>
        const string Hud = "Canvas/GuiCamera/Panel/AlientGamePanel(Clone)/";
        const string End = "Canvas/GuiCamera/Panel/AlientEndPanel(Clone)/";

        // the lobby's alien card: the hub with passdata A3 goes straight into the round
        void Enter()
        {
            EnterHub("A3", 10);
        }

        /// <summary>
        /// Relies on GetSceneByName giving null for a scene that is not loaded.
        /// </summary>
        static bool Loaded(string scene) { return SceneManager.GetSceneByName(scene) != null; }
        static GameObject[] Aliens() { return GameObject.FindGameObjectsWithTag("Enemy"); }
        /// <summary>
        /// Take(n) kills only the first n aliens found, and all of them when fewer than n remain.
        /// </summary>
        static void Kill(int n) { foreach (var a in Aliens().Take(n)) a.GetComponent<DamageManager>().ApplyDamage(300, Vector3.zero); }
        AlientGameJs Js { get { return Get<AlientGameJs>("AlientGameJs"); } }
        bool LobbyShown { get { return Get<MainControl>("MainControl").CoverFlowUI.activeSelf; } }

        // the player at 0: the end screen shows 4 s after the fade out starts
        void EndRound()
        {
            Get<Status>("Player").Hp = 0;
            // 4.2 s leaves 0.2 s of margin past the 4 s fade, which the end-screen test measures
            // as 3 s to full alpha plus 1.1 s until AlientEnd loads.
            Run("wait 4.2");
        }

        [Fact]
        public void EnteringStartsTheRoundWithItsHud()
        {
            Enter();
            Assert.True(Loaded("AlientGame"));
            // Entering the round silences the hub's listener, hides the AR camera feed and sets
            // that camera's culling mask to 0, while AlientGameJs survives in the
            // DontDestroyOnLoad scene.
            Assert.False(Get<AudioListener>("Canvas/GuiCamera").enabled);
            Assert.False(Obj("ARCanvas/ARCamera/MobileCamImg").activeSelf);
            Assert.Equal(0, Get<Camera>("ARCanvas/ARCamera").cullingMask);
            Assert.Equal(Engine.DontDestroyOnLoadScene, Engine.SceneOf(Obj("AlientGameJs")));
            Assert.Equal("Score: 0", Get<Text>(Hud + "TxtScore").text);
            Assert.Equal("Wave: 1", Get<Text>(Hud + "TxtWave").text);
            Get<Status>("Player").Hp = 70;
            // The HP text follows Status.Hp only after a frame runs, so a tick is needed between
            // the assignment and the check.
            Run("tick");
            Assert.Equal("HP: 70", Get<Text>(Hud + "TxtPlayerHp").text);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void ClearingAWaveSendsABiggerOneAndAnnouncesIt()
        {
            Enter();
            Assert.Equal(5, Aliens().Length);
            Assert.Contains("Wave 1", Run("gui"));
            Kill(5);
            // Wave 1 has 5 aliens, and within 4 ticks of clearing it wave 2 arrives with 7, two
            // more.
            Run("tick 4");
            Assert.Equal(7, Aliens().Length);
            Assert.Equal(2, Js.Wave);
            Assert.Equal(7, Js.EnemysCount);
            Assert.Contains("Wave 2", Run("gui"));
            Assert.Equal("Wave: 2", Get<Text>(Hud + "TxtWave").text);
        }

        [Fact]
        public void TheGunFiresBulletsThatHitPushAndKill()
        {
            Enter();
            Run("hold Mouse2");
            Run("tick 3");
            Assert.True(Get<Assets.Scripts.GunShooter>("Player").Shooting);
            // the first bullet hits in Start and in Update, 100 each to the nearest alien (a pushed one may fall behind another)
            Assert.Equal(5 * 300 - 200, Aliens().Sum(a => a.GetComponent<DamageManager>().HP));
            // A bullet's hit pushes its alien along +z, away from the player, who is near the
            // origin.
            Assert.Contains(Aliens(), a => a.GetComponent<Rigidbody>().velocity.z > 0);
            Assert.Contains("HitEffect(Clone)", Host.Shell.Tree());
            Run("tick 60");
            int left = Aliens().Length;
            Assert.True(left < 5);
            // Each kill adds 100 to the score, so for example 2 aliens left means 3 kills and a
            // score of 300.
            Assert.Equal(100 * (5 - left), Js.Score);
            Run("release Mouse2");
            Run("tick 30");
            // After the button is released, no alien dies during the next 30 frames.
            Assert.Equal(left, Aliens().Length);
        }

        [Fact]
        public void TheArGamesGunOnTheAlienPlayerFiresNothing()
        {
            Enter();
            // Adds the AR game's Player component to the alien player; this only checks that
            // holding fire with it throws nothing.
            Obj("Player").AddComponent<BelmeDor.Player>();
            Run("hold Mouse2");
            Run("tick 10");
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void AliensInReachWearThePlayerDownAndTheEndScreenShowsScoreAndWave()
        {
            Enter();
            Kill(1);
            // One hit of 10 from the alien placed in reach takes this 10 HP to 0, and the single
            // kill before it makes the score 100.
            Get<Status>("Player").Hp = 10;
            Aliens()[0].transform.position = new Vector3(0, 0, 1);
            Run("tick");
            Assert.Contains("ARMOR 0", Run("gui"));
            Run("wait 3");
            Assert.Contains("alpha 1.00: Fade", Run("gui"));
            Assert.True(Loaded("AlientGame"));
            // The cursor is locked just before the end scene loads, to show that the end scene
            // unlocks it.
            Screen.lockCursor = true;
            Run("wait 1.1");
            Assert.False(Loaded("AlientGame"));
            Assert.True(Loaded("AlientEnd"));
            Assert.Empty(Aliens());
            Assert.False(Screen.lockCursor);
            Assert.Equal("Score: 100", Get<Text>(End + "TxtScore").text);
            Assert.Equal("Wave: 1", Get<Text>(End + "TxtWave").text);
        }

        [Fact]
        public void AgainStartsOverAndBackLeavesToTheLobby()
        {
            Enter();
            Kill(5);
            // Two ticks are enough for wave 2 to start, which the end panel then shows.
            Run("tick 2");
            EndRound();
            Assert.Equal("Wave: 2", Get<Text>(End + "TxtWave").text);
            Run("click " + End + "BtnAgain");
            Run("tick 5");
            Assert.False(Loaded("AlientEnd"));
            Assert.Equal("Wave: 1", Get<Text>(Hud + "TxtWave").text);
            Assert.Equal("HP: 100", Get<Text>(Hud + "TxtPlayerHp").text);
            EndRound();
            Assert.True(Loaded("AlientEnd"));
            Run("click " + End + "BtnBack");
            Run("tick 5");
            // Leaving also unloads the IN11 hub scene, not only the round.
            Assert.False(Loaded("IN11"));
            Assert.False(Loaded("AlientEnd"));
            Assert.True(LobbyShown);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void TheHudBackButtonLeavesToTheLobby()
        {
            Enter();
            Run("click " + Hud + "BtnBack");
            Run("tick 5");
            Assert.False(Loaded("IN11"));
            Assert.False(Loaded("AlientGame"));
            Assert.True(LobbyShown);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void QuitGameLeavesToTheHubMenu()
        {
            EnterHub("IN11");
            Run("click Canvas/GuiCamera/Panel/MainPanel(Clone)/BtnAlientGame");
            Run("tick 5");
            Assert.True(Loaded("AlientGame"));
            // QuitGame is called directly rather than through a button.
            Run("call BelmeDor.AlientGame AlientGame.QuitGame");
            Run("tick 2");
            Assert.False(Loaded("AlientGame"));
            Assert.True(Get<AudioListener>("Canvas/GuiCamera").enabled);
            Assert.True(Obj("Canvas/GuiCamera/Panel/MainPanel(Clone)").activeInHierarchy);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void PauseGameTogglesThePause()
        {
            // (Escape also calls it, but Escape leaves the hub and the round with it)
            Enter();
            // showmainmenu is private, so it is read by reflection.
            var paused = typeof(GameUI).GetField("showmainmenu", BindingFlags.Instance | BindingFlags.NonPublic);
            Run("call GameUI GameUI.PauseGame");
            Assert.True((bool)paused.GetValue(Get<GameUI>("GameUI")));
            Run("call GameUI GameUI.PauseGame");
            Assert.False((bool)paused.GetValue(Get<GameUI>("GameUI")));
        }

        [Fact]
        public void AnAlienInReachHitsAtOnceThenEveryTwoSeconds()
        {
            Enter();
            Aliens()[0].transform.position = new Vector3(0, 0, 1);
            Run("tick");
            // The first hit lands on the first tick: 100 becomes 90. Nothing more happens at 1.9
            // s, and by 2.1 s the second hit gives 80.
            Assert.Equal(90, Get<Status>("Player").Hp);
            Run("wait 1.9");
            Assert.Equal(90, Get<Status>("Player").Hp);
            Run("wait 0.2");
            Assert.Equal(80, Get<Status>("Player").Hp);
        }

        [Fact]
        public void AKillScoresOnlyWhileThePlayerLives()
        {
            Enter();
            // The player is at 0 before the kill, so the kill adds nothing.
            Get<Status>("Player").Hp = 0;
            Kill(1);
            Assert.Equal(0, Js.Score);
        }
    }
}
