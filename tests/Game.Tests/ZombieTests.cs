/*
 * Plays the Zombie scene opened from the lobby. Mannager spawns zombies about every 4 s, and its
 * Num sets how many come. Zidan is the gun's magazine, Count tallies scene roots by name (mostly
 * hit effects), and Shoot waits out the gap between shots before aiming and firing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ZombieTests : Play
    {
        void Start()
        {
            Load("Main");
            Run("tick 10");
            Run("call MainControl MainControl.loadScene Zombie");
            Run("tick 5");
        }

        GameObject[] Zombies() { return Engine.Roots().Where(o => o.name == "Zombie(Clone)").ToArray(); }
        int Count(string name) { return Engine.Roots().Count(o => o.name == name); }
        zombie_01.Zidan Zidan() { return Get<zombie_01.Zidan>("Player/Camera/Gun/Zidan"); }

        // one shot, past the 0.25 s between shots
        void Shoot(string at)
        {
            Run("tick 13");
            Run("aim " + at);
            Run("key Mouse2");
        }

        [Fact]
        public void APairSpawnsInTheTwoAreasAbout4sApart()
        {
            Start();
            // The first pair arrives between 3.8 and 4.1 s, one in each area: one near x > 35, z <
            // 7 and the other near x < 5, z > 38.
            Run("wait 3.8");
            Assert.Empty(Zombies());
            Run("wait 0.3");
            var pair = Zombies();
            Assert.Equal(2, pair.Length);
            Assert.Contains(pair, z => z.transform.position.x > 35 && z.transform.position.z < 7);
            Assert.Contains(pair, z => z.transform.position.x < 5 && z.transform.position.z > 38);
            // Each spawn adds a pair. With Num at 2 the next spawn adds four, and with Num at 0
            // none.
            Run("wait 4");
            Assert.Equal(4, Zombies().Length);
            Obj("Mannager").GetComponent<Mannager>().Num = 2;
            Run("wait 4");
            Assert.Equal(8, Zombies().Length);
            Obj("Mannager").GetComponent<Mannager>().Num = 0;
            Run("wait 4");
            Assert.Equal(8, Zombies().Length);
        }

        [Fact]
        public void AZombieComesToThePlayerAndHitsAtReach()
        {
            Start();
            Run("wait 4.1");
            // one pair, and its second zombie held still: one attacker
            Obj("Mannager").GetComponent<Mannager>().Num = 0;
            Zombies()[1].GetComponent<zombie_01.Zombie>()._ZombieHp = 0;
            var hp = Get<Image>("Canvas/_Hp");
            // The loop ends at the first hit. It lands from 1.9 to 2 units away, takes 0.05 of the
            // bar and vibrates once.
            for (int i = 0; i < 1000 && hp.fillAmount == 1; i++) Run("tick");
            Assert.Equal(0.95f, hp.fillAmount, 4);
            Assert.True(Get<Image>("Canvas/ZombieUI").enabled);
            Assert.Equal(1, Recorder.vibrations);
            Assert.InRange(Vector3.Distance(Zombies()[0].transform.position, Obj("Player").transform.position), 1.9f, 2f);
            Assert.Contains("Attack", Zombies()[0].GetComponent<Animator>().triggers);
            // The hit overlay shows for about one second, and the second hit has landed 2.12 s
            // after the first.
            Run("wait 0.98");
            Assert.True(Get<Image>("Canvas/ZombieUI").enabled);
            Run("wait 0.04");
            Assert.False(Get<Image>("Canvas/ZombieUI").enabled);
            Run("wait 1.1");
            Assert.Equal(0.9f, hp.fillAmount, 4);
        }

        [Fact]
        public void ThreeBodyShotsKillAZombieThatThenGoes()
        {
            Start();
            Run("wait 4.1");
            var zombie = Zombies()[0];
            // No earlier shot has been fired, so this one needs no wait. It leaves one muzzle
            // Fire, one DHit and one ShootZombie, uses a bullet (29 left) and takes the zombie
            // from 3 HP to 2.
            Run("aim Zombie(Clone)");
            Run("key Mouse2");
            Assert.Equal(1, Count("Fire(Clone)"));
            Assert.Contains("play Fire", Get<Animator>("Player/Camera/Gun").triggers);
            Assert.True(Get<AudioSource>("Player").isPlaying);
            Assert.Equal(29, Zidan().Num);
            Assert.Equal(1, Count("DHit(Clone)"));
            Assert.Equal(1, Count("ShootZombie(Clone)"));
            Assert.Equal(2, zombie.GetComponent<zombie_01.Zombie>()._ZombieHp);
            Shoot("Zombie(Clone)");
            Shoot("Zombie(Clone)");
            // Two more body shots reach 0 HP and Dead. The kill count shows 1 after a tick, and
            // the body is destroyed within 2 s.
            Assert.Equal(0, zombie.GetComponent<zombie_01.Zombie>()._ZombieHp);
            Assert.Contains("Dead", zombie.GetComponent<Animator>().triggers);
            Run("tick");
            Assert.EndsWith(":1", Get<Text>("Canvas/Kill").text);
            Run("wait 2");
            Assert.False(zombie);
        }

        [Fact]
        public void AHeadShotKillsAtOnceAndADeadZombieTakesNoMoreHits()
        {
            Start();
            Run("wait 4.1");
            // A head shot kills at once and spawns DHead rather than DHit.
            Shoot("Zombie(Clone)/Head");
            Assert.Equal(0, Zombies()[0].GetComponent<zombie_01.Zombie>()._ZombieHp);
            Assert.Equal(1, Count("DHead(Clone)"));
            Assert.Equal(0, Count("DHit(Clone)"));
            // Later shots at the dead zombie spawn no hit effects, though each still uses a
            // bullet: 3 shots, 27 left, one kill.
            Shoot("Zombie(Clone)");
            Assert.Equal(0, Count("DHit(Clone)") + Count("ShootZombie(Clone)"));
            Shoot("Zombie(Clone)/Head");
            Assert.Equal(0, Count("DHead(Clone)"));
            Assert.Equal(1, Num._num);
            Assert.Equal(27, Zidan().Num);
        }

        [Fact]
        public void AnEmptyMagazineStopsFiring()
        {
            Start();
            // With one bullet, a single shot empties the magazine. Holding Z for a second after
            // that adds no Fire trigger.
            Zidan().Num = 1;
            Run("tick 13");
            Run("key Mouse2");
            Assert.Equal(0, Zidan().Num);
            var shots = Get<Animator>("Player/Camera/Gun").triggers;
            Assert.Single(shots);
            Run("hold Z");
            Run("wait 1");
            Assert.Equal(0, Zidan().Num);
            Assert.Single(shots);
        }

        [Fact]
        public void AnEmptyBarShowsTheFailScreenAndTheKillsAndStopsShooting()
        {
            Start();
            Run("wait 4.1");
            Shoot("Zombie(Clone)/Head");
            // 21 DHp calls vibrate only 20 times. A tick later the fail screen and the lobby score
            // panel show the one kill, and held fire no longer spends bullets.
            for (int i = 0; i < 21; i++) Run("call Player PlayerHp.DHp");
            Assert.Equal(20, Recorder.vibrations);
            Run("tick");
            Assert.True(Obj("Canvas/fail").activeSelf);
            Assert.True(Obj("LobbyCanvas/ScorePanel").activeInHierarchy);
            Assert.EndsWith("1", Get<Text>("LobbyCanvas/ScorePanel/ThisScore").text);
            Run("hold Mouse2");
            Run("wait 1");
            Assert.Equal(29, Zidan().Num);
        }
    }
}
