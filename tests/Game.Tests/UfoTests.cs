/*
 * Plays the UFO game inside the hub that the lobby's A4 card opens, starting from round 1 of its
 * level choice. Hud prefixes the game panel's paths, and Energy counts the lit bar segments, from
 * 0 to 7. NextUfo and ShootAt poll with a cap on ticks, so a stuck game fails an assertion instead
 * of hanging. The unlocked level is kept in the PlayerPrefs key "UFOShoot".
 */
using System.Linq;
using BelmeDor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UfoTests : Play
    {
        const string Hud = Panels + "UFOGamePanel(Clone)/";

        // the lobby's UFO card (A4) opens the hub at the UFO game's level choice
        void Enter()
        {
            EnterHub("A4");
            // The "clicked" prefix shows the Round1 button was found and clicked.
            Assert.StartsWith("clicked", Run("click " + Panels + "ChoseRoundPanel(Clone)/Rounds/Round1"));
            Run("tick 5");
        }

        Transform Pool { get { return Obj("UFOPool").transform; } }
        int Energy() { return Enumerable.Range(1, 7).Count(i => Obj(Hud + "Energy/Energy" + i).activeSelf); }

        // waits (up to 10 s) for the next UFO to fly
        Transform NextUfo()
        {
            // If no UFO appears within 500 ticks, GetChild(0) throws and the test fails there.
            for (int i = 0; i < 500 && Pool.childCount == 0; i++) Run("tick");
            return Pool.GetChild(0);
        }

        // aims and fires at the flying UFO until it is hit or gone
        void ShootAt(Transform ufo)
        {
            // Unity's == reports a destroyed UFO as null, which ends the loop. The path is aimed
            // at again each time because the UFO moves.
            for (int i = 0; i < 50 && ufo != null; i++) { Run("aim UFOPool/UFO(Clone)"); Run("key Space"); Run("tick 10"); }
        }

        [Fact]
        public void EnteringShowsTheHudAndAUfoWaitingInFront()
        {
            Enter();
            // Before the first shot: round 0, 20 of 20 bullets, score 0, and a UFO waiting under
            // Rotate.
            Assert.Equal(("0", "20/20", "0"), (Text(Hud + "TxtRound"), Text(Hud + "TxtBullet"), Text(Hud + "TxtScore")));
            Assert.NotNull(Obj("View/Player/StratGameObj/Rotate").transform.Find("UFO(Clone)"));
        }

        [Fact]
        public void TheFirstShotLaunchesCountsDownFillsThenAUfoFliesAndAHitScores()
        {
            Enter();
            // The launching shot costs no bullet. By 1.1 s the waiting UFO has left and the
            // countdown shows 3.
            Run("key Space");
            Assert.Equal("20/20", Text(Hud + "TxtBullet"));
            Run("wait 1.1");
            Assert.Null(Obj("View/Player/StratGameObj/Rotate").transform.Find("UFO(Clone)"));
            Assert.Equal("3", Text(Hud + "CountDown"));
            // shots while it prepares cost nothing
            Run("key Space");
            Assert.Equal("20/20", Text(Hud + "TxtBullet"));
            // When the countdown hides, the energy is empty and the text reads 0. The bar then
            // fills one segment by 0.5 s and two by 0.9 s.
            for (int i = 0; i < 300 && Obj(Hud + "CountDown").activeSelf; i++) Run("tick");
            Assert.Equal((0, "0"), (Energy(), Text(Hud + "CountDown")));
            Run("wait 0.5");
            Assert.Equal(1, Energy());
            Run("wait 0.4");
            Assert.Equal(2, Energy());

            var ufo = NextUfo();
            // A UFO flies only at full energy (7), and that starts round 1. One tick later it has
            // moved toward +x and turned.
            Assert.Equal(7, Energy());
            Assert.Equal("1", Text(Hud + "TxtRound"));
            float x = ufo.position.x, turn = ufo.eulerAngles.y;
            Run("tick");
            Assert.True(ufo.position.x > x && ufo.eulerAngles.y != turn);
            ShootAt(ufo);
            // A hit scores 1 and leaves an Explosion root, and at least one of the 20 bullets has
            // been used.
            Assert.Equal("1", Text(Hud + "TxtScore"));
            Assert.Contains(Engine.Roots(), g => g.name.StartsWith("Explosion"));
            Assert.EndsWith("/20", Text(Hud + "TxtBullet"));
            Assert.NotEqual("20/20", Text(Hud + "TxtBullet"));
            // the next round starts at the energy fill
            Assert.Equal(0, Energy());
            Assert.False(Obj(Hud + "CountDown").activeSelf);
            NextUfo();
            Assert.Equal("2", Text(Hud + "TxtRound"));
        }

        [Fact]
        public void AMissedUfoLeavesTheWallAndTheNextOneComes()
        {
            Enter();
            Run("key Space");
            var ufo = NextUfo();
            // Left alone, the UFO is destroyed within 500 ticks without scoring, and the next one
            // is round 2.
            for (int i = 0; i < 500 && ufo != null; i++) Run("tick");
            Assert.True(ufo == null);
            Assert.Equal("0", Text(Hud + "TxtScore"));
            NextUfo();
            Assert.Equal("2", Text(Hud + "TxtRound"));
        }

        [Fact]
        public void TenRoundsEndWithStarsAndUnlockTheNextLevel()
        {
            Enter();
            Run("key Space");
            // All ten rounds hit give three stars, set UFOShoot to 2 and show BtnNext.
            for (int round = 1; round <= 10; round++) ShootAt(NextUfo());
            Assert.Equal(("10", "10", "10"), (Text(Hud + "TxtRound"), Text(Hud + "TxtScore"), Text(Pop + "Score")));
            Assert.True(new[] { 1, 2, 3 }.All(i => Obj(Pop + "Stars/Star" + i).activeSelf));
            Assert.Equal(2, PlayerPrefs.GetInt("UFOShoot"));
            Assert.True(Obj(Pop + "BtnNext").activeSelf);
            // Home returns to the main panel and destroys UFOPool.
            Run("click " + Pop + "BtnHome");
            Run("tick 2");
            Assert.True(Obj(Panels + "MainPanel(Clone)").activeInHierarchy);
            Assert.Null(GameObject.Find("UFOPool"));
        }

        [Fact]
        public void AFewHitsInTenRoundsGiveOneStarAndRestartPlaysAgain()
        {
            Enter();
            Run("key Space");
            NextUfo();
            var game = Get<UFOGame>("BelmeDor.UFOGame");
            // Jumping Round to 10 with no hits ends the level after the current UFO, with one
            // star, no BtnNext and UFOShoot at 1.
            game.Round = 10;
            for (int i = 0; i < 500 && !Obj("Canvas/GuiCamera/Panel").transform.Find("CompletePopPanel(Clone)"); i++) Run("tick");
            Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Obj(Pop + "Stars/Star" + i).activeSelf));
            Assert.False(Obj(Pop + "BtnNext").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("UFOShoot"));
            // Restart resets the round and bullets and puts a new UFO in front.
            Run("click " + Pop + "BtnRestart");
            Run("tick 5");
            Assert.Equal(("0", "20/20"), (Text(Hud + "TxtRound"), Text(Hud + "TxtBullet")));
            Assert.NotNull(Obj("View/Player/StratGameObj/Rotate").transform.Find("UFO(Clone)"));
        }

        [Fact]
        public void QuitLeavesToTheMenu()
        {
            Enter();
            // Quit returns to the main panel, deactivates the HUD panel in the pool, removes
            // Player and records no exceptions.
            Run("click " + Hud + "BtnQuit");
            Run("tick 2");
            Assert.True(Obj(Panels + "MainPanel(Clone)").activeInHierarchy);
            Assert.False(Obj("Pool/PanelPool/UFOGamePanel(Clone)").activeSelf);
            Assert.Null(GameObject.Find("Player"));
            Assert.Empty(Recorder.exceptions);
        }
    }
}
