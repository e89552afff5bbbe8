/*
 * Drives the fish game through the shared Play host's typed commands and checks it from outside:
 * each test enters a round from the hub, then reads the HUD texts, the active fish in the pool,
 * the player's audio one-shots and the player prefs. Enter, Fish and EndRound work on the same
 * FishGame singleton, so a test can mix command-driven play with direct writes to its state.
 * EndRound skips the clock by leaving one second on it and setting the score outright, so the end
 * popup shows within one simulated second. The "FishCapture" pref holds the highest open level;
 * every test that reads it runs EndRound first.
 */
using System.Linq;
using BelmeDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FishTests : Play
    {
        /// <summary>
        /// Every HUD lookup is made under this path, so a renamed panel breaks all HUD assertions
        /// at once.
        /// </summary>
        const string Hud = Panels + "FishGamePanel(Clone)/";

        // the lobby's fish card opens the rounds; a round enters the game
        void Enter(int round)
        {
            // Card A1 opens the hub with the round choice panel already showing, which is why a
            // round button can be clicked straight away.
            EnterHub("A1");
            Run("click " + Panels + "ChoseRoundPanel(Clone)/Rounds/Round" + round);
            // Three ticks let the game scene load and fill its HUD before any test reads it.
            Run("tick 3");
        }

        string HudText(string name) { return Get<Text>(Hud + name).text; }
        /// <summary>
        /// Skip(1) drops Pool/Fishes' own Transform, which GetComponentsInChildren returns first;
        /// activeSelf leaves out fish that were put back into the pool. Ten live fish and one
        /// parked give 10.
        /// </summary>
        GameObject[] Fish() { return Obj("Pool/Fishes").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject).Where(g => g.activeSelf).ToArray(); }

        // the round's end, steered through the game's own time
        void EndRound(int score)
        {
            // The score is set before the clock so the popup shows exactly this number, e.g. 799
            // for one star or 800 for two.
            FishGame.Instance.GameScore = score;
            // One second left plus "wait 1" lets the game's own countdown reach zero and run its
            // end-of-round path.
            FishGame.Instance.Time = 1;
            Run("wait 1");
        }

        [Fact]
        public void ARoundCountsDownAndSendsMoreFish()
        {
            Enter(1);
            Assert.True(SceneManager.GetSceneByName("FishGame").isLoaded);
            // Round 1 starts with score 0, 180 seconds and 1000 bullets.
            Assert.Equal(new[] { "0", "180", "1000" }, new[] { HudText("TxtScore"), HudText("TxtTime"), HudText("TxtBulletNum") });
            Assert.True(Obj("ARCanvas/ARCamera/MobileCamImg").activeInHierarchy);
            Assert.Equal(10, Fish().Length);
            Assert.All(Fish(), f => Assert.NotEqual(AIState.NONE, f.GetComponent<EnemyAI>().state));
            // 3.1 seconds rather than 3 makes sure the third whole second has passed: 180 goes to
            // 177 and one more fish comes in.
            Run("wait 3.1");
            Assert.Equal("177", HudText("TxtTime"));
            Assert.Equal(11, Fish().Length);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void AFishToldToIdleOrToAnAttackItHasNoTargetForHoldsStill()
        {
            Enter(1);
            var ai = Fish()[0].GetComponent<EnemyAI>();
            var at = ai.transform.position;
            // With no target, ATTACK falls back to NONE, and the five ticks that follow show the
            // fish no longer moves.
            ai.SwitchAISate(AIState.ATTACK);
            Assert.Equal(AIState.NONE, ai.state);
            Run("tick 5");
            Assert.Equal(at, ai.transform.position);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void ACirclingFishKeepsItsSpeedAroundAnyCentre()
        {
            Enter(1);
            // With the game disabled no new fish come and nothing else re-steers this one, so each
            // Step measures only its circling.
            FishGame.Instance.enabled = false;
            var fish = Fish()[0].transform;
            // Points the fish's circling at the given centre, runs one tick and returns the
            // distance moved in that frame.
            float Step(Vector3 centre)
            {
                fish.GetComponent<EnemyAI>().SwitchToMoveAround(centre, true);
                var at = fish.position;
                Run("tick");
                return Vector3.Distance(at, fish.position);
            }
            float aroundPlayer = Step(Vector3.zero);
            // Centres at the origin and halfway to the fish give different radii; a step ratio
            // within 0.95 to 1.05 shows the speed does not depend on the radius.
            Assert.InRange(Step(fish.position / 2) / aroundPlayer, 0.95f, 1.05f);
            // level with the centre in z, it turns onto the tangent, along z
            fish.GetComponent<EnemyAI>().SwitchToMoveAround(fish.position - new Vector3(5, 0, 0), true);
            // Checked to three decimal places, with the centre five units along -x.
            Assert.Equal(-1, fish.forward.z, 3);
        }

        [Fact]
        public void ShotsHitAndKillAFish()
        {
            Enter(1);
            // the fish hold still and no new ones come, and the others are put away: a neighbour of the
            // nearest can stand in the line of fire to it
            FishGame.Instance.enabled = false;
            foreach (var f in Fish()) f.GetComponent<EnemyAI>().state = AIState.NONE;
            // The fish nearest the origin by position magnitude becomes the target.
            var fish = Fish().OrderBy(f => f.transform.position.magnitude).First();
            foreach (var f in Fish()) if (f != fish) f.SetActive(false);
            // A unique name gives the aim command a path that points to this fish only.
            fish.name = "Target";
            Run("aim Pool/Fishes/Target");
            Run("key Space");
            // One Space press costs one bullet: 1000 becomes 999.
            Assert.Equal("999", HudText("TxtBulletNum"));
            var shots = Get<AudioSource>("Player").oneShots;
            // Up to 50 ticks for the bullet to fly and land; the loop stops at the first hit
            // sound.
            for (int i = 0; i < 50 && !shots.Contains("HitFish"); i++) Run("tick");
            // Exactly two one-shots, in order: the fire sound, then the hit.
            Assert.Equal(new[] { "FishBullet0", "HitFish" }, shots);
            Assert.NotNull(fish.GetComponent<iTweenPunchScale>());
            Run("wait 1");
            // Up to 12 more shots one second apart; the loop stops once the fish is put away, and
            // the kill is worth 100.
            for (int i = 0; i < 12 && fish.activeSelf; i++) { Run("key Space"); Run("wait 1"); }
            Assert.False(fish.activeSelf);
            Assert.Equal("100", HudText("TxtScore"));
            Assert.Single(Obj("Pool/Scores").GetComponentsInChildren<ParticleSystem>());
            // every hit came a second after the one before: the first effect was reused each time
            Assert.Single(Obj("Pool/WaterBulletEffectPool").GetComponentsInChildren<ParticleSystem>());
        }

        [Fact]
        public void HoldingTheMiddleButtonFiresOnce()
        {
            Enter(1);
            // Holding the button for a whole second still costs only one bullet.
            Run("hold Mouse2");
            Run("wait 1");
            Assert.Equal("999", HudText("TxtBulletNum"));
        }

        [Fact]
        public void TheRoundEndsWithOneStarAndNoNext()
        {
            Enter(1);
            // 799 is one under the two-star score, so only the first star shows, Next stays hidden
            // and the saved level stays 1.
            EndRound(799);
            Assert.Equal("0", HudText("TxtTime"));
            Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Obj(Pop + "Stars/Star" + i).activeSelf));
            Assert.Equal("799", Get<Text>(Pop + "Score").text);
            Assert.False(Obj(Pop + "BtnNext").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("FishCapture"));
            // Restart replays level 1 from the start: the clock is back at 180 and ten fish are
            // out again.
            Run("click " + Pop + "BtnRestart");
            Run("tick 3");
            Assert.Equal("180", HudText("TxtTime"));
            Assert.Equal(10, Fish().Length);
        }

        [Fact]
        public void TwoStarsUnlockAndNextEntersTheNextLevel()
        {
            Enter(1);
            // 800 gives two stars and opens level 2, saved as FishCapture 2.
            EndRound(800);
            Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Obj(Pop + "Stars/Star" + i).activeSelf));
            Assert.Equal(2, PlayerPrefs.GetInt("FishCapture"));
            Run("click " + Pop + "BtnNext");
            Run("tick 3");
            // Level 2 runs 170 seconds, ten fewer than level 1.
            Assert.Equal("170", HudText("TxtTime"));
            // 1500 gives level 2 its third star and opens level 3.
            EndRound(1500);
            Assert.True(Obj(Pop + "Stars/Star3").activeSelf);
            Assert.Equal(3, PlayerPrefs.GetInt("FishCapture"));
            // Home unloads the fish scene and shows the hub's main panel.
            Run("click " + Pop + "BtnHome");
            Run("tick 3");
            Assert.True(Obj(Panels + "MainPanel(Clone)").activeSelf);
            Assert.Null(SceneManager.GetSceneByName("FishGame"));
        }

        [Fact]
        public void AWinKeepsTheHighestLevelOpenAfterAQuit()
        {
            // Level 3 is already open, so a two-star win at level 1 must not lower the saved
            // maximum.
            PlayerPrefs.SetInt("FishCapture", 3);
            Enter(1);
            EndRound(800);
            // the player prefs are written when the application quits and read at the next start
            Engine.SendToAll("OnApplicationQuit");
            // The host starts again with the same Data, so the hub reads the prefs back as on a
            // fresh launch.
            Host.Setup.Start(Data);
            EnterHub("A1");
            Assert.True(Get<Button>(Panels + "ChoseRoundPanel(Clone)/Rounds/Round3").interactable);
        }

        [Fact]
        public void TwoStarsAtTheLastLevelUnlockNothing()
        {
            // Level 8 is the last one; it runs 110 seconds.
            PlayerPrefs.SetInt("FishCapture", 8);
            Enter(8);
            Assert.Equal("110", HudText("TxtTime"));
            // 2200 earns two stars, yet Next stays hidden and the saved level stays at 8.
            EndRound(2200);
            Assert.True(Obj(Pop + "Stars/Star2").activeSelf);
            Assert.False(Obj(Pop + "BtnNext").activeSelf);
            Assert.Equal(8, PlayerPrefs.GetInt("FishCapture"));
        }

        [Fact]
        public void QuitGoesBackToTheMenuAndClearsTheGame()
        {
            Enter(1);
            // Destroying a fish leaves one score particle in Pool/Scores, so quitting has
            // something to clear.
            Fish()[0].GetComponent<EnemyAI>().Destroy();
            Assert.Single(Obj("Pool/Scores").GetComponentsInChildren<ParticleSystem>());
            Run("click " + Hud + "BtnQuit");
            Run("tick 3");
            // Quitting unloads the scene, empties the fish and score pools, removes the game
            // object, hides the AR canvas and sets the current game back to Main.
            Assert.Null(SceneManager.GetSceneByName("FishGame"));
            Assert.Empty(Fish());
            Assert.Empty(Obj("Pool/Scores").GetComponentsInChildren<ParticleSystem>());
            Assert.Null(GameObject.Find("BelmeDor.FishGame"));
            Assert.False(Obj("ARCanvas").activeSelf);
            Assert.True(Obj(Panels + "MainPanel(Clone)").activeSelf);
            Assert.Equal(GameName.Main, BelmeDor.GameManager.Instance.CurrentGame);
            Assert.Empty(Recorder.exceptions);
        }
    }
}
