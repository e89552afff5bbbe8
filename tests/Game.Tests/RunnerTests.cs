/*
 * Plays the Runner scene opened from the lobby. Every test calls Start itself, since it is a plain
 * method and not run by the framework. Space both starts the run at Go and fires at whatever was
 * last aimed at, which is why Shoot aims first. At reads the player's position, and Has looks only
 * at scene roots, so a destroyed trap reads as absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RunnerTests : Play
    {
        void Start()
        {
            // Runner is loaded from the lobby, as in play, and the 10 ticks let the player land
            // before any test reads it.
            Load("Main");
            Run("tick 10");
            Run("call MainControl MainControl.loadScene Runner");
            Run("tick 10");
        }

        /// <summary>
        /// global:: selects the Player type in the global namespace.
        /// </summary>
        global::Player Runner() { return Get<global::Player>("Player"); }
        Vector3 At() { return Obj("Player").transform.position; }
        bool Has(string name) { return Engine.Roots().Any(o => o.name == name); }

        void Shoot(string at)
        {
            Run("aim " + at);
            Run("key Space");
        }

        // Go, then the traps on lane 0 shot away, then End from 30 units off
        void ClearLaneAndShootEnd()
        {
            Run("key Space");
            Run("wait 1.5");
            Shoot("GravityTrap");
            Shoot("DD");
            Run("tick 6");
            Shoot("VanishTrap");
            Run("tick 6");
            // The wait takes the runner past z 30, which the first test checks, before End is
            // shot.
            Run("wait 6");
            Shoot("End");
        }

        [Fact]
        public void ShotsStartTheRunDropHideAndRemoveTrapsAndTeleportAtEnd()
        {
            Start();
            // The first Space starts the run and hides Go.
            Run("key Space");
            Assert.True(Runner().Run);
            Assert.False(Obj("Go").activeSelf);
            Run("wait 1.5");
            // A shot gravity trap gains a Rigidbody and falls below y 3, while DD is removed
            // outright within 6 ticks.
            Shoot("GravityTrap");
            Run("tick 10");
            Assert.NotNull(Get<Rigidbody>("GravityTrap"));
            Assert.True(Obj("GravityTrap").transform.position.y < 3);
            Shoot("DD");
            Run("tick 6");
            Assert.False(Has("DD"));
            // The vanish trap goes, but its Plank stays active, so the lane can still be crossed.
            Shoot("VanishTrap");
            Assert.True(Obj("Plank").activeSelf);
            Run("tick 6");
            Assert.False(Has("VanishTrap"));
            Assert.True(Has("Plank"));
            Run("wait 6");
            Assert.True(At().z > 30);
            // Shooting End teleports the runner to (-30, 2, 30) and sets its speed to 5.
            Shoot("End");
            Assert.Equal(new Vector3(-30, 2, 30), At());
            Assert.Equal(5f, Runner().Speed);
            Assert.False(Runner().Die);
        }

        [Fact]
        public void TheRunnerFallsToTheFloorAndRunsAtSpeedOnlyAfterGo()
        {
            Start();
            // Before Go the runner rests on the floor (y 1 to 1.1) and stays at z 0. After Go it
            // covers about 4 units in 1 s.
            Assert.InRange(At().y, 1f, 1.1f);
            Run("wait 1");
            Assert.Equal(0f, At().z);
            Run("key Space");
            Run("wait 1");
            Assert.InRange(At().z, 3.9f, 4.1f);
        }

        [Fact]
        public void EndTeleportsSixTimesAtMostAndItsTriggerStopsTheRun()
        {
            Start();
            ClearLaneAndShootEnd();
            // shots 2-6 go on to TpPosition1-5; the 7th only speeds up
            for (int i = 0; i < 6; i++) { Run("tick"); Run("key Space"); }
            // After the last teleport x is 30 and the speed is 11.
            Assert.Equal(30f, At().x);
            Assert.InRange(At().z, 30f, 31f);
            Assert.Equal(11f, Runner().Speed);
            // Within 3 s End's trigger clears Run between z 58 and 59.5, and the runner then stays
            // put.
            Run("wait 3");
            Assert.False(Runner().Run);
            float z = At().z;
            Assert.InRange(z, 58f, 59.5f);
            Run("wait 1");
            Assert.Equal(z, At().z);
        }

        [Fact]
        public void TouchingGoldCollectsItWithItsSound()
        {
            Start();
            float turned = Obj("Gold").transform.eulerAngles.z;
            Run("wait 1");
            // The gold turns 90 degrees a second about z, and the check allows one decimal place.
            Assert.Equal(90f, Obj("Gold").transform.eulerAngles.z - turned, 1);
            Run("key Space");
            // 1.5 s after Go the runner reaches the gold: it is gone, the counter reads 1 and the
            // player's audio plays.
            Run("wait 1.5");
            Assert.False(Has("Gold"));
            Assert.Equal("1", Get<Text>("Canvas/GoldNum").text);
            Assert.True(Get<AudioSource>("Player").isPlaying);
        }

        [Fact]
        public void TouchingATrapKillsAndTheMenuRestarts()
        {
            Start();
            // Speed 6 carries the runner into a trap within 3 s. Dying sets the speed back to 4,
            // shows the menu and vibrates once.
            Runner().Speed = 6;
            Run("key Space");
            Run("wait 3");
            Assert.True(Runner().Die);
            Assert.True(Obj("Canvas/menu").activeSelf);
            Assert.Equal(4f, Runner().Speed);
            Assert.Equal(1, Recorder.vibrations);
            float z = At().z;
            Run("wait 1");
            Assert.Equal(z, At().z);
            // Restart clears Die and the menu, puts the runner back at z 0 and zeroes the gold.
            Assert.Equal("clicked Canvas/menu/Restart", Run("click Canvas/menu/Restart"));
            Run("tick 10");
            Assert.False(Runner().Die);
            Assert.False(Obj("Canvas/menu").activeSelf);
            Assert.Equal(0f, At().z);
            Assert.Equal("0", Get<Text>("Canvas/GoldNum").text);
        }
    }
}
