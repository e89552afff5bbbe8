/*
 * Plays the jet game from the hub's A2 card and checks it through the HUD texts, the pooled jets,
 * health bars, the minimap and the player's HP. Each test enters a level, then drives it with held
 * keys, aim commands and ticks, or writes JetGame's Time and GameScore and the player's m_CurHp
 * directly to reach an outcome quickly. ShootDown and the jet helpers work on the Pool/Jets
 * children, where index 0 and 1 are the jets present at the start and later ones come in the gaps.
 * The "JetWar" pref holds the highest open level.
 */
using System.Linq;
using BelmeDor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class JetTests : Play
    {
        const string Hud = Panels + "JetGamePanel(Clone)/";

        // the lobby's jet card (A2) opens the hub at the jet game's level choice
        void Enter(int round = 1)
        {
            EnterHub("A2");
            // The click command answers with "clicked" only when the round button took the click,
            // so a missing button fails here and not later on.
            Assert.StartsWith("clicked", Run("click " + Panels + "ChoseRoundPanel(Clone)/Rounds/Round" + round));
            Run("tick 5");
        }

        /// <summary>
        /// Looked up again on every use, so it always gives the game object currently loaded.
        /// </summary>
        JetGame Game { get { return Get<JetGame>("BelmeDor.JetGame"); } }
        Transform Jet(int i) { return Obj("Pool/Jets").transform.GetChild(i); }
        /// <summary>
        /// Counts only active jets; downed ones stay in the pool deactivated.
        /// </summary>
        int LiveJets() { return Obj("Pool/Jets").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

        // aims at the jet with Z held until it is down, or gives up after 30 s
        void ShootDown(Transform jet)
        {
            Run("hold Z");
            // Aim is set again before every tick because the jet keeps moving.
            for (int i = 0; i < 1500 && jet.gameObject.activeSelf; i++) { Run("aim Pool/Jets/" + jet.name); Run("tick"); }
            Run("release Z");
        }

        [Fact]
        public void AHitJetLosesItsBarAndDiesForAHundredPoints()
        {
            Enter();
            Assert.Equal(2, LiveJets());
            // Level 1 starts with two jets, score 0, 180 seconds and 2000 bullets.
            Assert.Equal(("0", "180", "2000"), (Text(Hud + "TxtScore"), Text(Hud + "TxtTimer"), Text(Hud + "TxtBulletNum")));
            // a jet of the first gap (5 s), with the gun's bullets already in its pool
            Run("hold Z");
            Run("wait 5.1");
            // Index 2 is the first jet to come in after the two present at the start.
            var jet = Jet(2);
            jet.name = "Target"; // a name of its own, for aim
            var bar = jet.Find("Blood/FightRoleUIPanel/Blood/Progress").GetComponent<RectTransform>();
            // A full bar is 500 wide; the loop stops at the first hit.
            for (int i = 0; i < 1500 && bar.sizeDelta.x == 500; i++) { Run("aim Pool/Jets/" + jet.name); Run("tick"); }
            // Between 1 and 499 means hit but still alive; only the width changes, the height
            // stays 20.
            Assert.InRange(bar.sizeDelta.x, 1, 499);
            Assert.Equal(20, bar.sizeDelta.y);
            // the bar turns as the player does
            Assert.True((Obj("View/Player").transform.forward - bar.parent.parent.forward).magnitude < 0.001f);
            Assert.Contains("JetBullet0", Get<AudioSource>("View/Player").oneShots);

            // Read just before the kill, so the check below counts only the 100 for this jet and
            // not earlier hits.
            int score = int.Parse(Text(Hud + "TxtScore"));
            ShootDown(jet);
            Assert.False(jet.gameObject.activeSelf);
            // A downed jet's bar is emptied, its map marker hidden and an Explosion object left at
            // the scene root.
            Assert.Equal(0, bar.sizeDelta.x);
            Assert.Equal(score + 100, int.Parse(Text(Hud + "TxtScore")));
            Assert.False(jet.GetComponent<MapMarker>().isShown);
            Assert.Contains(Engine.Roots(), g => g.name.StartsWith("Explosion"));
        }

        [Fact]
        public void EachOfTheThreeJetKindsComes()
        {
            Enter();
            var kinds = new System.Collections.Generic.HashSet<string>();
            // Jet kinds are drawn at random, so the level is started 15 times and every pooled
            // name, active or not, is collected.
            for (int i = 0; i < 15; i++)
            {
                kinds.UnionWith(Obj("Pool/Jets").transform.Cast<Transform>().Select(t => t.name));
                Run("call BelmeDor.JetGame JetGame.ReEnterCurLevel");
                Run("tick 5");
            }
            Assert.Equal(new[] { "Jet1(Clone)", "Jet2(Clone)", "Jet3(Clone)" }, kinds.OrderBy(k => k));
        }

        [Fact]
        public void JetsComeInAttackAndTheirBulletsCostHp()
        {
            Enter();
            var player = Get<BelmeDor.Player>("View/Player");
            var near = new System.Collections.Generic.Dictionary<Transform, Vector3>();
            // Runs until the first HP loss, at most 3000 ticks; each tick records the active enemy
            // bullets within 1.5 of the origin and their positions, so the last record holds the
            // bullet that struck.
            for (int i = 0; i < 3000 && player.m_CurHp == 200; i++)
            {
                var pool = GameObject.Find("Pool/EnemyBulletPool0");
                if (pool != null) near = pool.transform.Cast<Transform>().Where(b => b.gameObject.activeSelf && b.position.magnitude < 1.5f).ToDictionary(b => b, b => b.position);
                Run("tick");
            }
            // One hit costs 1 or 2 of the 200 HP.
            Assert.InRange(player.m_CurHp, 198, 199);
            // the bullet that hit ends at the player (enemy bullets hit what is tagged Player): put away, or fired again from a jet
            Assert.Contains(near, b => !b.Key.gameObject.activeSelf || (b.Key.position - b.Value).magnitude > 1);
            // The slider fill is HP over 200: 199 gives 0.995.
            Assert.Equal(player.m_CurHp / 200f, Get<Image>(Hud + "HpSlider").fillAmount, 3);
            Assert.NotNull(Obj("View/Player").GetComponent<iTweenShakePosition>());
            Assert.Contains(Obj("Pool/Jets").GetComponentsInChildren<AudioSource>(), a => a.oneShots.Contains("EnemyBullet0"));
            // more came in the gaps (5 s at level 1)
            Assert.True(LiveJets() > 2);
        }

        [Fact]
        public void SpaceFiresOncePerPressZFiresEveryTenthOfASecond()
        {
            Enter();
            Run("hold Space");
            Run("wait 1");
            Run("release Space");
            // Space held for a second costs only one bullet: 2000 becomes 1999.
            Assert.Equal("1999", Text(Hud + "TxtBulletNum"));
            Run("hold Z");
            Run("wait 1");
            // Holding Z for a second fires 9 to 11 more, one about every 0.1 s; the band allows
            // for frame timing.
            Assert.InRange(int.Parse(Text(Hud + "TxtBulletNum")), 1988, 1990);
        }

        [Fact]
        public void AtTimeZeroTwoStarsUnlockTheNextLevel()
        {
            Enter();
            // One second left and 1200 points: the round ends on time with two stars and JetWar
            // becomes 2.
            Game.Time = 1;
            Game.GameScore = 1200;
            Run("wait 1.1");
            Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Obj(Pop + "Stars/Star" + i).activeSelf));
            Assert.Equal("1200", Text(Pop + "Score"));
            Assert.Equal(2, PlayerPrefs.GetInt("JetWar"));
            Run("click " + Pop + "BtnNext");
            Run("tick 5");
            // Level 2 runs 170 seconds and starts again with two jets.
            Assert.Equal("170", Text(Hud + "TxtTimer"));
            Assert.Equal(2, LiveJets());
        }

        [Fact]
        public void AtHpZeroOneStarNoNextAndRestartPlaysTheLevelAgain()
        {
            Enter();
            // HP 0 ends the round on the next tick, whatever the time left, with one star and no
            // Next.
            Get<BelmeDor.Player>("View/Player").m_CurHp = 0;
            Run("tick");
            Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Obj(Pop + "Stars/Star" + i).activeSelf));
            Assert.False(Obj(Pop + "BtnNext").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("JetWar"));
            Run("click " + Pop + "BtnRestart");
            Run("tick 5");
            // Restart resets the clock, score, jets and HP to level 1's start.
            Assert.Equal(("180", "0"), (Text(Hud + "TxtTimer"), Text(Hud + "TxtScore")));
            Assert.Equal(2, LiveJets());
            Assert.Equal(200, Get<BelmeDor.Player>("View/Player").m_CurHp);
        }

        [Fact]
        public void TheMiniMapShowsEachJetTurnedWithThePlayerUntilItDies()
        {
            Enter();
            var group = Obj(Hud + "MiniMap/MarkerGroup").transform;
            // Aiming at the first jet puts it straight ahead for the map check.
            Run("aim Pool/Jets/" + Jet(0).name);
            Run("tick");
            // One marker per live jet: two at the start.
            Assert.Equal(2, group.childCount);
            // the jet ahead is straight up on the map, and the arrow turns with the player
            var icon = group.GetChild(0).GetComponent<RectTransform>().anchoredPosition;
            // Straight ahead means x within 1 of 0 and y above 0; the icon's position is shown if
            // this fails.
            Assert.True(icon.y > 0 && Mathf.Abs(icon.x) < 1, icon.ToString());
            // The arrow's z rotation follows the player's yaw to within one degree.
            Assert.Equal(Obj("View/Player").transform.eulerAngles.y, Obj(Hud + "MiniMap/MapArrow").transform.eulerAngles.z, 1);
            ShootDown(Jet(0));
            Run("tick");
            // Once a jet is down, the marker count follows the live jets again.
            Assert.Equal(LiveJets(), group.childCount);
        }

        [Fact]
        public void BackLeavesToTheMenu()
        {
            Enter();
            Run("click " + Hud + "BtnBack");
            Run("tick 2");
            Assert.True(Obj(Panels + "MainPanel(Clone)").activeInHierarchy);
            Assert.Null(GameObject.Find("Player"));
            // Back removes the player, empties the jet pool and hides the AR canvas.
            Assert.Equal(0, Obj("Pool/Jets").transform.childCount);
            Assert.False(Obj("ARCanvas").activeSelf);
            Assert.Empty(Recorder.exceptions);
        }
    }
}
