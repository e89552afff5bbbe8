/*
 * Tests the arena round reached from the Main lobby: Round loads the arena through
 * MainControl.loadScene and clicks the start button. ArenaControl.score and Health.currentHp are
 * static, so values from an earlier test persist until the round's start resets them.
 * FramesToNextRobot counts ticks until the number of robots changes, and the tests use it to time
 * spawns and to wait for a robot before aiming.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests : Play
    {
        /// <summary>
        /// Reads the localized value of a key, so the expected texts follow whatever language
        /// LocalizationManager holds.
        /// </summary>
        static string L(string key) { return LocalizationManager.GetInstance.GetValue(key); }
        static Robot[] Robots() { return Object.FindObjectsOfType<Robot>(); }

        // the lobby starts the arena; the start button begins the round
        void Round()
        {
            Load("Main");
            Run("tick 10");
            Run("call MainControl MainControl.loadScene Arena");
            Run("tick 5");
            Run("click ArenaUI/BtnStart");
        }

        int FramesToNextRobot()
        {
            int n = Robots().Length, frames = 0;
            // Stops on any change in the count, up or down, and gives up after 500 frames,
            // returning 500 when nothing spawns.
            while (Robots().Length == n && frames < 500) { Run("tick"); frames++; }
            return frames;
        }

        [Fact]
        public void StartRefillsHealthThenSpawnsARobotEachPeriodAtASpawnPoint()
        {
            // Non-default values, so the asserts below show that the start button resets both.
            ArenaControl.score = 5;
            Health.currentHp = 7;
            Round();
            Assert.Equal(0, ArenaControl.score);
            Assert.Equal(100, Health.currentHp);
            Assert.False(Obj("ArenaUI/BtnStart").activeSelf);
            int first = FramesToNextRobot();
            Assert.InRange(first, 100, 101);
            var spawns = Get<ArenaControl>("ArenaControl").spawns.Select(s => s.position).ToList();
            Assert.Contains(spawns, p => Vector3.Distance(p, Robots()[0].transform.position) < 0.1f);
            // the timer starts again from 0, so every period is as long as the first (which began in the click's frame)
            Assert.Equal(first + 1, FramesToNextRobot());
            // With ArenaControl inactive, no more robots spawn, and the count stays at 2 through 5
            // s.
            Obj("ArenaControl").SetActive(false);
            Run("wait 5");
            Assert.Equal(2, Robots().Length);
        }

        [Fact]
        public void AShotAtTheCentreKillsARobotAndTheKillCountShowsIt()
        {
            Round();
            Assert.Equal(L("Kill") + ":0", Get<Text>("ArenaUI/Kill").text);
            FramesToNextRobot();
            // Aims at the robot, then fires; Space and Mouse2 both shoot.
            Run("aim Robot(Clone)");
            Run("key Space");
            Assert.Empty(Robots());
            Assert.Equal(1, ArenaControl.score);
            Assert.Equal(L("Kill") + ":1", Get<Text>("ArenaUI/Kill").text);
            FramesToNextRobot();
            Run("aim Robot(Clone)");
            Run("key Mouse2");
            Assert.Equal(2, ArenaControl.score);
        }

        [Fact]
        public void RobotsComeAtThePlayerAndHitItUntilTheMenuShowsTheKills()
        {
            Round();
            Run("wait 13");
            Assert.True(Health.currentHp < 100);
            // At least one robot has reached within 2 units of the origin, where the player is.
            Assert.True(Robots().Min(r => r.transform.position.magnitude) <= 2f);
            Run("wait 20");
            Assert.True(Health.currentHp <= 0);
            Assert.True(Obj("ArenaUI/Menu").activeSelf);
            // The menu text is Youkill, the kill count (0 here) and Robottryagain, joined with no
            // spaces.
            Assert.Equal(L("Youkill") + "0" + L("Robottryagain"), Get<Text>("ArenaUI/Menu/Kills").text);
            // the round is over: no more robots, no more hits, no more kills
            int robots = Robots().Length, hp = Health.currentHp;
            Run("aim Robot(Clone)");
            Run("key Space");
            Run("wait 3");
            Assert.Equal(robots, Robots().Length);
            Assert.Equal(hp, Health.currentHp);
            Assert.Equal(0, ArenaControl.score);
            Run("click ArenaUI/Menu/BtnAgain");
            Run("tick 2");
            Assert.True(Obj("ArenaUI/BtnStart").activeSelf);
            Assert.Empty(Robots());
            // a click is handled after the Start of the reloaded arena, so the round it begins goes on
            Run("click ArenaUI/BtnStart");
            // 2.1 s is long enough for exactly one spawn period to pass.
            Run("wait 2.1");
            Assert.Single(Robots());
        }

        [Fact]
        public void TheCrosshairIsDrawnInTheMiddleOfTheScreen()
        {
            Round();
            Run("tick");
            // The 64 by 64 crosshair is centred on a 1920 by 1080 screen: (1920 - 64) / 2 = 928
            // and (1080 - 64) / 2 = 508.
            Assert.Contains("Texture (928, 508, 64, 64) alpha 1.00: crosshair", Run("gui"));
        }
    }
}
