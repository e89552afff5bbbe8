/*
 * Plays WaveDefence, opened from the lobby through MainControl.loadScene. The GameControl object
 * carries both GameControl and PlayerControl, so Game and Player read the same object. Tests
 * change Game.item entries (WaveEnemys, Health) right after Begin, before the first wave spawns
 * about 4 s in. Until polls up to 1000 ticks, and Enemies finds the roots named Enemy(Clone).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Sound = kernel.AudioManager;

namespace Game.Tests
{
    public class WaveTests : Play
    {
        void Begin()
        {
            Load("Main");
            Run("tick 10");
            Run("call MainControl MainControl.loadScene WaveDefence");
            Run("tick 5");
        }

        GameControl Game { get { return Get<GameControl>("GameControl"); } }
        PlayerControl Player { get { return Get<PlayerControl>("GameControl"); } }
        string Label(string name) { return Get<Text>("Canvas/" + name).text; }
        void Until(System.Func<bool> done) { for (int i = 0; i < 1000 && !done(); i++) Run("tick"); }
        EnemyControl[] Enemies() { return Engine.Roots().Where(g => g.name == "Enemy(Clone)").Select(g => g.GetComponent<EnemyControl>()).ToArray(); }

        [Fact]
        public void EachWaveIsAnnouncedThenSendsItsEnemiesWithItsStrength()
        {
            Begin();
            // By 2.1 s wave 1 is announced. By 4.1 s the text is cleared and one enemy, with
            // attack 5 and health 10, stands at a spawn point 20 ahead. Another comes 2 s later.
            Run("wait 2.1");
            Assert.Equal("Wave 1 incoming!", Label("WaveText"));
            Run("wait 2");
            Assert.Equal("", Label("WaveText"));
            var e = Enemies().Single();
            Assert.Equal((5, 10), (e.Attack, e.Health));
            Assert.InRange(e.transform.position.z, 19, 20); // spawn points 0 and 1 are 20 ahead, 2 and 3 are 30
            Run("wait 2");
            Assert.Equal(2, Enemies().Length);
        }

        [Fact]
        public void FromWaveThreeEnemiesComeFromTheOtherTwoPoints()
        {
            Begin();
            // With no enemies in waves 1 and 2, the enemy present at 12.2 s is from wave 3: attack
            // 7, health 20, spawned 30 ahead.
            Game.item[0].WaveEnemys = 0;
            Game.item[1].WaveEnemys = 0;
            Run("wait 12.2");
            var e = Enemies().Single();
            Assert.Equal((7, 20), (e.Attack, e.Health));
            Assert.InRange(e.transform.position.z, 29, 30);
        }

        [Fact]
        public void AnEnemyWalksUpFacesThePlayerAndHitsEveryThreeSeconds()
        {
            Begin();
            Game.item[0].WaveEnemys = 1;
            Run("wait 4.2");
            var e = Enemies().Single();
            // The player is at the origin, so a dot product near 1 with the direction to the
            // origin means the enemy faces it.
            Assert.True(Vector3.Dot(e.transform.forward, -e.transform.position.normalized) > 0.999f);
            // The first hit lands at 2.3 to 2.5 units: HP goes from 100 to 95 and the bar to 0.95,
            // which is HP / 100. It also sets the Attack trigger, the hurt effect and its clip.
            Until(() => Label("HPText") != "100");
            Assert.InRange(e.transform.position.magnitude, 2.3f, 2.5f);
            Assert.Equal("95", Label("HPText"));
            Assert.Equal(0.95f, Get<Image>("Canvas/HPImage").fillAmount);
            Assert.Contains("Attack", e.GetComponent<Animator>().triggers);
            Assert.True(Obj("Canvas/HurtEffect").activeSelf);
            Assert.Equal("受伤", Sound.AudioSource_AudioEffectB.clip.name);
            // The hurt effect is gone by 1.1 s. The next hit comes 3 s after the first: HP is
            // still 95 at 2.98 s and 90 by 3.18 s.
            Run("wait 1.1");
            Assert.False(Obj("Canvas/HurtEffect").activeSelf);
            Run("wait 1.88");
            Assert.Equal("95", Label("HPText"));
            Run("wait 0.2");
            Assert.Equal("90", Label("HPText"));
        }

        [Fact]
        public void HoldingFireShootsEveryThirdOfASecondAndReloadsAtZero()
        {
            Begin();
            // With 2 bullets, holding fire shoots at once (1 left). The next shot comes after a
            // third of a second: still 1 at 0.3 s, 0 at 0.32 s.
            Player.BulletNum = 2;
            Run("hold Mouse2");
            Run("tick");
            Assert.Equal("1", Label("BulletText"));
            Assert.Contains("Fire", Get<Animator>("Player/Camera/Gun").triggers);
            Assert.Contains("clip 激光枪 playing", Run("show AudioManager"));
            Assert.NotNull(Engine.Roots().FirstOrDefault(g => g.name == "Bullet(Clone)"));
            Run("wait 0.3");
            Assert.Equal("1", Label("BulletText"));
            Run("wait 0.02");
            Assert.Equal("0", Label("BulletText"));
            // The empty magazine triggers Reload and refills to 30 after about 2 s, with no
            // shooting meanwhile.
            Assert.Contains("Reload", Get<Animator>("Player/Camera/Gun").triggers);
            Run("wait 1.9");
            Assert.Equal("0", Label("BulletText"));
            Run("wait 0.1");
            Assert.Equal("30", Label("BulletText"));
            Run("release Mouse2");
            // Z also fires. Held for 0.4 s it shoots twice, so 30 becomes 28.
            Run("hold Z");
            Run("wait 0.4");
            Assert.Equal("28", Label("BulletText"));
        }

        [Fact]
        public void AtZeroHpTheGameOverPanelShowsAndTheGunStops()
        {
            Begin();
            // 150 damage stops HP at 0 and shows the game-over panel. After that, held fire spends
            // nothing and the cursor is unlocked and visible.
            Run("call GameControl PlayerControl.Damege 150");
            Assert.Equal("0", Label("HPText"));
            Assert.True(Obj("Canvas/GameOverPlane").activeSelf);
            Assert.Equal("失败", Sound.AudioSource_AudioEffectB.clip.name);
            Run("hold Mouse2");
            Run("tick 5");
            Assert.Equal("30", Label("BulletText"));
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void BulletsHitWithTheAttackAndAKilledEnemyDiesAfterItsClip()
        {
            Begin();
            Game.item[0].WaveEnemys = 1;
            Run("wait 4.2");
            var e = Enemies().Single();
            Run("hold Mouse2");
            // The player's attack is 3: 10 → 7 on the first hit, then 4, 1 and -2. Health first
            // drops below zero on the fourth hit.
            Until(() => e.Health != 10);
            Assert.Equal(7, e.Health);
            Assert.NotNull(Engine.Roots().FirstOrDefault(g => g.name == "HitEffect(Clone)"));
            Until(() => e.Health < 0);
            Assert.Equal(-2, e.Health);
            // A dead enemy disables its collider so no more shots hit it. It is destroyed between
            // 1.45 and 1.55 s later.
            Assert.Contains("Dead", e.GetComponent<Animator>().triggers);
            Assert.False(e.GetComponent<CapsuleCollider>().enabled);
            Run("wait 1.45");
            Assert.True(e != null);
            Run("wait 0.1");
            Assert.Empty(Enemies());
        }

        [Fact]
        public void BonusesRaiseAttackAndAmmoWithATitleForASecond()
        {
            Begin();
            // AddAttack adds 1 to 4 to the base attack of 3. The title shows the gain and clears
            // after about a second.
            Run("call GameControl PlayerControl.AddAttack");
            int gain = Player.Attack - 3;
            Assert.InRange(gain, 1, 4);
            Assert.Equal(Player.Attack.ToString(), Label("AttackText"));
            Assert.Equal("Attack +" + gain, Label("TitleText"));
            Run("wait 1.02");
            Assert.Equal("", Label("TitleText"));
            Run("call GameControl PlayerControl.AddBullet");
            // The gain is read back from the title. Emptying the magazine with one shot makes the
            // reload fill to 30 plus that gain.
            gain = int.Parse(Label("TitleText").Substring("Bullets +".Length));
            Player.BulletNum = 1;
            Run("key Mouse2");
            Run("wait 2.1");
            Assert.Equal((30 + gain).ToString(), Label("BulletText"));
        }

        [Fact]
        public void AllWavesClearedShowsTheWinPanelAndItsButtonsRestartAndLeave()
        {
            Begin();
            // With the wave set to 1 and wave one reduced to a single enemy of 0 health, held fire
            // clears everything within 11 s and the win panel shows.
            Game.Wave = 1;
            Game.item[0].WaveEnemys = 1;
            Game.item[0].Health = 0;
            Run("hold Mouse2");
            Run("wait 11");
            Assert.Empty(Enemies());
            Assert.True(Obj("Canvas/GameWinPlane").activeSelf);
            Assert.Equal("胜利", Sound.AudioSource_AudioEffectB.clip.name);
            // the player stops at the win: the cursor stays free for the panel and fire held shoots no more
            int shots = Player._Animator.triggers.Count(t => t == "Fire");
            Run("wait 1");
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.Equal(shots, Player._Animator.triggers.Count(t => t == "Fire"));

            // Again hides the win panel. ClickToExit unloads the game and shows the lobby's cover
            // flow again.
            Run("click Canvas/GameWinPlane/Again");
            Run("tick 5");
            Assert.False(Obj("Canvas/GameWinPlane").activeSelf);
            Run("call GameControl PlayerControl.ClickToExit");
            Run("tick 5");
            Assert.Null(SceneManager.GetSceneByName("WaveDefence"));
            Assert.True(MainControl.sharedInstance.CoverFlowUI.activeSelf);
            Assert.Empty(Recorder.exceptions);
        }
    }
}
