/*
 * Plays the kill-target game that the lobby reaches through its IN05 menu scene, in the mode
 * chosen by a button there. Enter loads the lobby, loads IN05 through MainControl and clicks a
 * mode; Until then ticks until a condition holds, so tests wait for events such as an enemy
 * showing up instead of counting frames. The tests read the player's HP and bullets, the HUD bars,
 * tags, minimap and reticle, and the gun's sound. They also write KillCount or PlayerHp directly
 * to reach the end of a round quickly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class KillTargetTests : Play
    {
        // The lobby starts the menu IN05; its button switches to the mode.
        void Enter(string mode)
        {
            Load("Main");
            Run("tick 60");
            // IN05 is loaded by calling MainControl.loadScene directly, not through a lobby card.
            Run("call MainControl MainControl.loadScene IN05");
            Run("tick 5");
            // The click answers with the button's path only when it took the click.
            Assert.Equal("clicked Menu/" + mode, Run("click Menu/" + mode));
            Run("tick 5");
        }

        /// <summary>
        /// Ticks until done holds or the frames run out, then asserts it, so a wait that times out
        /// fails the test instead of running on.
        /// </summary>
        void Until(Func<bool> done, int frames = 1500)
        {
            for (int i = 0; i < frames && !done(); i++) Run("tick");
            Assert.True(done());
        }

        PlayerManager Player { get { return Get<PlayerManager>("Player"); } }
        int Enemies { get { return UnityEngine.Object.FindObjectsOfType<Enemy>().Length; } }
        /// <summary>
        /// Counts the active icons in a HUD bar, such as the AR ammo icons or HP.
        /// </summary>
        int Shown(string bar) { return Obj("HUD/" + bar).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }
        /// <summary>
        /// Counts only tags that are direct HUD children and active.
        /// </summary>
        int Tags { get { return Obj("HUD").transform.Cast<Transform>().Count(t => t.name == "Tag(Clone)" && t.gameObject.activeSelf); } }
        /// <summary>
        /// The reticle is 150 wide at rest and changes while firing.
        /// </summary>
        float Recticle { get { return ((RectTransform)Obj("HUD/Recticle").transform).sizeDelta.x; } }

        [Fact]
        public void MenuSwitchesToTheModeAndExitGoesBackToTheLobby()
        {
            Enter("Hard Mode");
            Assert.Equal("Hard Mode", SceneManager.GetActiveScene().name);
            Assert.Null(SceneManager.GetSceneByName("IN05"));
            // Hard Mode's settings, read from GameManager's show output.
            Assert.Contains("targetCount=50, enemyMoveSpeed=12, enemyCreateSpeed=3", Run("show GameManager"));
            Run("call GameManager GameManager.backToMenu");
            Run("tick 5");
            Assert.Equal("IN05", SceneManager.GetActiveScene().name);
            Run("click Menu/Exit");
            Run("tick 5");
            // Exit from IN05 leaves only Main loaded and shows the lobby's cover flow.
            Assert.Equal(new[] { "Main" }, SceneManager.LoadedScenes.Select(s => s.name));
            Assert.True(Get<MainControl>("MainControl").CoverFlowUI.activeSelf);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void EnemiesComeAndTheGunKillsTheOneInTheViewCentre()
        {
            Enter("Easy Mode");
            Until(() => Enemies == 1);
            // With one enemy out, the minimap has two children and one tag shows.
            Assert.Equal(2, Obj("HUD/MiniMap").transform.childCount);
            Assert.Equal(1, Tags);
            Run("hold Z");
            // Eleven ticks of fire show the gun with its sound playing, change the reticle, kill
            // the enemy and move progress to 1 of 10.
            Run("tick 11");
            Assert.True(Obj("Player/View/Gun").activeSelf);
            Assert.Contains("playing", Run("show Player/View/Gun"));
            Assert.NotEqual(150, Recticle);
            Assert.Equal(0, Enemies);
            Assert.Equal("Progress:1/10", Get<UnityEngine.UI.Text>("HUD/Progress/Text").text);
            // The minimap and tag drop the dead enemy one tick later.
            Run("tick");
            Assert.Equal(1, Obj("HUD/MiniMap").transform.childCount);
            Assert.Equal(0, Tags);
            Run("release Z");
            Run("tick 10");
            // Ten ticks after release the reticle is back at 150 and the gun is hidden.
            Assert.Equal(150, Recticle);
            Assert.False(Obj("Player/View/Gun").activeSelf);
            // A mouse move of 3 and -1 turns the player to 30 degrees yaw and tilts the view to 10
            // degrees.
            Run("mouse 3 -1");
            Assert.Equal(30, Obj("Player").transform.eulerAngles.y, 2);
            Assert.Equal(10, Obj("Player/View").transform.localEulerAngles.x, 2);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void AmmoFallsOnePerThreeShotsAndReloadsWhileFireWaits()
        {
            Enter("Easy Mode");
            Run("hold Z");
            Until(() => Player.BulletCount == 29);
            // At 29 bullets all 15 AR icons still show; at 27 one is gone.
            Assert.Equal(15, Shown("AR"));
            Until(() => Player.BulletCount == 27);
            Assert.Equal(14, Shown("AR"));
            Until(() => PlayerManager.Reloading);
            Run("tick 10");
            // While reloading, the reload text shows, the gun is hidden and the reticle is at rest
            // even with Z held.
            Assert.True(Obj("HUD/Reload/Text").activeSelf);
            Assert.False(Obj("Player/View/Gun").activeSelf);
            Assert.Equal(150, Recticle);
            Until(() => !PlayerManager.Reloading, 40);
            // Within 40 frames the magazine is back at 30 with 15 icons, and held fire spends
            // bullets again.
            Assert.Equal(30, Player.BulletCount);
            Assert.Equal(15, Shown("AR"));
            Assert.False(Obj("HUD/Reload/Text").activeSelf);
            Run("tick 20");
            Assert.True(Player.BulletCount < 30);
        }

        [Fact]
        public void AReloadEndingWithTheMiddleButtonHeldKeepsOneGunSound()
        {
            Enter("Easy Mode");
            Run("hold Mouse2");
            Until(() => PlayerManager.Reloading);
            Until(() => !PlayerManager.Reloading, 40);
            // the sound starts again every 0.075 to 0.125 s, 4 to 7 frames: at most 38 times in 150 frames
            var gun = Get<AudioSource>("Player/View/Gun");
            int plays = 0;
            // A play is counted on each tick where the sound is playing from time 0.
            for (int i = 0; i < 150; i++) { Run("tick"); if (gun.isPlaying && gun.time == 0) plays++; }
            Assert.InRange(plays, 20, 38);
        }

        [Fact]
        public void AnEnemyAtItsPathEndHurtsThePlayerOnce()
        {
            Enter("Hell Mode");
            // An enemy at its path end costs exactly one HP, 10 to 9, removes an HP icon and
            // vibrates the phone.
            Until(() => Player.PlayerHp < 10);
            Assert.Equal(9, Player.PlayerHp);
            Assert.Equal(9, Shown("HP"));
            Assert.True(Recorder.vibrations >= 1);
            Run("tick");
            // The hit moves the player off its local origin, and within 30 ticks it is back.
            Assert.NotEqual(Vector3.zero, Obj("Player").transform.localPosition);
            Run("tick 30");
            Assert.Equal(Vector3.zero, Obj("Player").transform.localPosition);
        }

        [Fact]
        public void ReachingTheTargetEndsTheRoundAndReplayStartsAgain()
        {
            Enter("Easy Mode");
            // Nine kills already, so the next kill reaches the target of 10.
            Get<GameManager>("GameManager").KillCount = 9;
            Until(() => Enemies == 1);
            Run("hold Z");
            Until(() => Obj("HUD/Menu").activeSelf, 20);
            Assert.Equal("Congratulation!", Get<UnityEngine.UI.Text>("HUD/Menu").text);
            Run("release Z");
            // Eight seconds after the win the remaining enemies are gone and only one minimap
            // child is left.
            Run("wait 8");
            Assert.Equal(0, Enemies);
            Assert.Equal(1, Obj("HUD/MiniMap").transform.childCount);
            Run("click HUD/Menu/Replay");
            Run("tick 5");
            Assert.False(Obj("HUD/Menu").activeSelf);
            // Replay hides the menu and sets progress back to 0 of 10.
            Assert.Equal("Progress:0/10", Get<UnityEngine.UI.Text>("HUD/Progress/Text").text);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void AtNoHpFiringStopsAndTheMenuLeadsBack()
        {
            Enter("Hell Mode");
            // Turning 90 degrees looks away from the enemies, so the gun does not kill the one
            // that ends the round.
            Run("mouse 9 0");
            Player.PlayerHp = 1;
            Until(() => Enemies == 1);
            Run("hold Z");
            Until(() => Player.PlayerHp == 0);
            Assert.Equal("You lose", Get<UnityEngine.UI.Text>("HUD/Menu").text);
            int bullets = Player.BulletCount;
            Run("tick 20");
            Assert.False(Obj("Player/View/Gun").activeSelf);
            // Once HP reaches 0, 20 ticks of held fire spend no bullets and the gun stays hidden.
            Assert.Equal(bullets, Player.BulletCount);
            Run("click HUD/Menu/Back");
            Run("tick 5");
            Assert.Equal("IN05", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheTitlePopsUpHoldsFadesAndGoes()
        {
            Enter("Mid Mode");
            var title = Obj("HUD/Title");
            var group = title.GetComponent<CanvasGroup>();
            // The title grows to at least 1.3 within 40 frames, then shrinks back to 1 within 10.
            Until(() => title.transform.localScale.x >= 1.3f, 40);
            Until(() => title.transform.localScale.x <= 1f, 10);
            // After 70 ticks it is still fully opaque; it then fades within 10 frames.
            Run("tick 70");
            Assert.Equal(1, group.alpha);
            Until(() => group.alpha < 1, 10);
            // Unity's bool check on a destroyed object is false, so this waits for the title to be
            // destroyed.
            Until(() => !title, 70);
        }
    }
}
