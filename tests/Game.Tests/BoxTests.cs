/*
 * Tests the falling-box shooting game. Menu opens BoxMenu from the Main lobby, and Round picks a
 * difficulty button in it and then presses the round's Start button. The tests then advance time
 * and read the GameShowPanel labels (score, hp, time left), the boxes and explosions among the
 * root objects, and the scenes loaded on top of Main.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BoxTests : Play
    {
        void Menu()
        {
            Load("Main");
            Run("tick 10");
            Run("call MainControl MainControl.loadScene BoxMenu");
            Run("tick 5");
        }

        // picks a mode in the menu and presses the start button of the round
        void Round(string mode)
        {
            Menu();
            Run("click Canvas/" + mode);
            Run("tick 2");
            Run("click Canvas/GameShowPanel/Start");
        }

        Text Label(string name) { return Get<Text>("Canvas/GameShowPanel/" + name); }
        /// <summary>
        /// Looks only at root objects, so a matching child is not found.
        /// </summary>
        GameObject[] Named(string name) { return Engine.Roots().Where(g => g.name == name).ToArray(); }

        [Fact]
        public void MenuLoadsTheRoundInTheChosenModeAndExitQuits()
        {
            Menu();
            Run("click Canvas/Exit");
            // The quit is only recorded, so the menu remains usable and the test goes on to click
            // Hard.
            Assert.True(Recorder.quitRequested);
            Run("click Canvas/Hard");
            Run("tick 2");
            Assert.Equal("BoxGame", SceneManager.GetActiveScene().name);
            // Hard mode sets downSpeed 7 and longTime 3 on BoxInsCtrl.
            Assert.Contains("downSpeed=7, longTime=3", Run("show BoxInsCtrl"));
        }

        [Fact]
        public void BoxesFallAndAnUnshotOneExplodesAndCostsHp()
        {
            Round("Normal");
            Run("wait 1.1");
            var box = Named("Box(Clone)").Single();
            var p = box.transform.position;
            // A box spawns with x in -8..8, y in -1..8 and z in 10..20, at scale 5, and falls at 3
            // per second in Normal mode.
            Assert.InRange(p.x, -8, 8); Assert.InRange(p.y, -1, 8); Assert.InRange(p.z, 10, 20);
            Assert.Equal(Vector3.one * 5, box.transform.localScale);
            Assert.Equal(-3, box.GetComponent<Rigidbody>().velocity.y);
            Assert.Equal("TimeLeft : 99", Label("TimeLeft").text);
            Assert.Equal("Hp : 100/100", Label("Hp").text);

            // Within 7 s an unshot box explodes, takes 5 HP off the player, tints the labels,
            // plays GetDamage and vibrates once.
            Run("wait 7");
            Assert.Single(Named("Explosion(Clone)"));
            Assert.Equal("Hp : 95/100", Label("Hp").text);
            Assert.Equal(new Color(1, 0.95f, 0.95f), Label("Hp").color);
            Assert.Equal(new Color(0.92f, 1, 0.92f), Label("TimeLeft").color);
            Assert.Equal("Score:0", Label("Score").text);
            Assert.Contains("GetDamage", Get<Animation>("Canvas/GetDamagePanel").played);
            Assert.Equal(1, Recorder.vibrations);
        }

        [Fact]
        public void AtZeroHpTheGameOverPanelShowsTheScore()
        {
            Round("Hard");
            // At 5 HP per explosion, reaching 0 takes 20 explosions, which 24 s in Hard mode
            // allows.
            Run("wait 24");
            Assert.Equal("Hp : 0/100", Label("Hp").text);
            Assert.False(Obj("Canvas/GameShowPanel").activeSelf);
            Assert.Equal("Gameover\n\nYour Score : 0", Get<Text>("Canvas/GameOverPanel/GameOver").text);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void ASpaceOrMiddleButtonShotRemovesTheBoxAndScoresWithRewardTime()
        {
            Round("Easy");
            // Space with no box aimed at scores nothing.
            Run("key Space");
            Assert.Equal("Score:0", Label("Score").text);
            Run("wait 1.5");
            Assert.Equal("TimeLeft : 99", Label("TimeLeft").text);
            Run("aim Box(Clone)");
            Run("key Space");
            Assert.Equal("Score:1", Label("Score").text);
            // A hit adds one second of reward time: 99 becomes 100.
            Assert.Equal("TimeLeft : 100", Label("TimeLeft").text);
            Assert.Empty(Named("Box(Clone)"));
            Run("wait 1");
            Run("aim Box(Clone)");
            Run("key Mouse2");
            Assert.Equal("Score:2", Label("Score").text);
        }

        [Fact]
        public void BackToMenuRestoresTimeScaleAndBothScenesSwitchOnTopOfTheLobby()
        {
            Round("Easy");
            // Time.timeScale is set to 0, as a pause would, to check that BackToMenu sets it back
            // to 1.
            Time.timeScale = 0;
            Run("call Canvas UIGame.BackToMenu");
            Run("tick 3");
            Assert.Equal(1, Time.timeScale);
            // The menu and the round each load on top of Main, and each replaces the other.
            Assert.Equal(new[] { "Main", "BoxMenu" }, SceneManager.LoadedScenes.Select(s => s.name));
            Assert.False(GameMgr.started);
            Run("click Canvas/Hard");
            Run("tick 3");
            Assert.Equal(new[] { "Main", "BoxGame" }, SceneManager.LoadedScenes.Select(s => s.name));
            // Escape unloads the round, leaving Main alone with its cover flow shown.
            Run("key Escape");
            Run("tick 3");
            Assert.Equal(new[] { "Main" }, SceneManager.LoadedScenes.Select(s => s.name));
            Assert.True(Get<MainControl>("MainControl").CoverFlowUI.activeSelf);
        }
    }
}
