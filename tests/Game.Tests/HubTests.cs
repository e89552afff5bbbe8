using System.Linq;
using BelmeDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HubTests : Play
    {
        /// <summary>
        /// Round buttons are named Round1, Round2 and so on; the number is added to this prefix.
        /// </summary>
        const string Round = Panels + "ChoseRoundPanel(Clone)/Rounds/Round";

        // the lobby loads the hub on top of itself, as its cards A1..A4 do
        void Enter(string card)
        {
            EnterHub(card);
        }

        /// <summary>
        /// Skip(1) leaves out the first AudioSource on GameManager, so only the sources added for
        /// effects are listed, by clip name; once an effect finishes its source is removed.
        /// </summary>
        string[] Effects() { return Engine.Components(Obj("GameManager")).OfType<AudioSource>().Skip(1).Select(s => s.clip.name).ToArray(); }

        [Fact]
        public void TheLobbyStartsTheHubOnItsMenuAndEscapeLeavesIt()
        {
            Enter("IN11");
            Assert.Equal("IN11", SceneManager.GetActiveScene().name);
            Assert.True(Obj(Panels + "MainPanel(Clone)").activeSelf);
            Assert.False(Obj("ARCanvas").activeSelf);
            Assert.False(Obj("Canvas/GuiCamera/Temp/Loding").activeSelf);
            Assert.Equal(GameName.Main, BelmeDor.GameManager.Instance.CurrentGame);
            // Entering the hub starts the Main clip looping at volume 0.5.
            Assert.Contains("clip Main playing loop volume 0.5", Run("show GameManager"));
            Run("key Escape");
            Run("tick 3");
            // Escape unloads the hub and shows the lobby's cover flow again.
            Assert.Null(SceneManager.GetSceneByName("IN11"));
            Assert.True(Get<MainControl>("MainControl").CoverFlowUI.activeSelf);
            Assert.Empty(Recorder.exceptions);
        }

        [Fact]
        public void LeavingOrRestartingTheHubDuringARoundTakesTheRoundWithIt()
        {
            // Each pair is a card and the key pressed mid-round; every pass starts from whatever
            // the one before left loaded.
            foreach (var (card, key) in new[] { ("A1", "Escape"), ("A2", "R"), ("A3", "R"), ("A4", "Escape"), ("A3", "Escape"), ("A1", "R") })
            {
                EnterHub(card, 10);
                // Card A3 is skipped here, since it goes straight into its alien round with no
                // round to click.
                if (card != "A3") Run("click " + Round + "1");
                Run("tick 5");
                Run("key " + key);
                Run("tick 5");
                // R reloads the hub, which with passdata A3 goes straight into a new alien round
                bool again = key == "R" && card == "A3";
                // Escape leaves only Main loaded, R leaves Main and IN11, and R after A3 adds
                // AlientGame too.
                Assert.Equal(new[] { "Main", "IN11", "AlientGame" }.Take(key == "Escape" ? 1 : again ? 3 : 2), SceneManager.LoadedScenes.Select(s => s.name));
                Assert.Equal(again ? 1 : 0, Object.FindObjectsOfType<AlientGameJs>().Length);
                Assert.Equal(again, GameObject.Find("Player") != null);
            }
            // entered again, one game plays: a shot takes one bullet
            Run("click " + Round + "1");
            Run("tick 5");
            Run("key Space");
            Assert.Equal("999", Text(Panels + "FishGamePanel(Clone)/TxtBulletNum"));
        }

        [Fact]
        public void AGameButtonOpensItsRoundsUpToTheSavedMaximum()
        {
            Enter("IN11");
            // Saved before the click, so the panel reads 3 when it opens: Round3 is open and
            // Round4 is not.
            PlayerPrefs.SetInt("JetWar", 3);
            Run("click " + Panels + "MainPanel(Clone)/BtnJetGame");
            Assert.True(Get<Button>(Round + "3").interactable);
            Assert.False(Get<Button>(Round + "4").interactable);
            // The button's click is the only effect played.
            Assert.Equal(new[] { "Click" }, Effects());
            Run("click " + Panels + "ChoseRoundPanel(Clone)/BtnBack");
            // Back deactivates the panel in the pool instead of destroying it.
            Assert.False(Obj("Pool/PanelPool/ChoseRoundPanel(Clone)").activeSelf);
        }

        [Fact]
        public void ACardOpensItsGamesRoundsAtOnceRoundOneWhenNothingIsSaved()
        {
            Enter("A4");
            Assert.True(Get<Button>(Round + "1").interactable);
            Assert.False(Get<Button>(Round + "2").interactable);
            // With nothing saved, only Round1 opens and UFOShoot is written as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("UFOShoot"));
        }

        [Fact]
        public void AClosedPanelIsReusedWithItsListenersCleared()
        {
            Enter("A2");
            var panel = Obj(Panels + "ChoseRoundPanel(Clone)");
            Run("click " + Panels + "ChoseRoundPanel(Clone)/BtnBack");
            Run("click " + Panels + "MainPanel(Clone)/BtnJetGame");
            // The second opening returns the same pooled panel object.
            Assert.Same(panel, Obj(Panels + "ChoseRoundPanel(Clone)"));
            // The count is still 2 after opening twice, so old listeners are not added up.
            Assert.Equal(2, Get<Button>(Round + "1").onClick.ListenerCount);
            // Asking for a panel that is already showing returns null.
            Assert.Null(UIManager.Instance.ShowPanel<ChoseRoundPanel>(PanelName.ChoseRoundPanel));
        }

        [Fact]
        public void TheGunPlaysItsEffectInTheMenuAndFinishedEffectsAreFreed()
        {
            Enter("IN11");
            Run("key Space");
            // In the menu a Space press plays one effect, and within 0.6 s its source is gone.
            Assert.Equal(new[] { "-" }, Effects());
            Run("wait 0.6");
            Assert.Empty(Effects());
            // With effects off, a further shot adds no source.
            Run("call GameManager SoundManager.SetPlayEffect False");
            Run("key Space");
            Assert.Empty(Effects());
            // These arguments stop the looping music as well.
            Run("call GameManager SoundManager.SetPlay False True");
            Assert.DoesNotContain("playing", Run("show GameManager"));
        }

        [Fact]
        public void TheQuitDialogCancelsAndQuits()
        {
            Enter("IN11");
            UIManager.Instance.ShowPanel<QuitPanel>(PanelName.QuitPanel);
            Run("click " + Panels + "QuitPanel(Clone)/BtnCancel");
            // Cancel closes the dialog and does not ask to quit.
            Assert.Null(UIManager.Instance.GetPanel<QuitPanel>(PanelName.QuitPanel));
            Assert.False(Recorder.quitRequested);
            UIManager.Instance.ShowPanel<QuitPanel>(PanelName.QuitPanel);
            Run("click " + Panels + "QuitPanel(Clone)/BtnConfirm");
            Assert.True(Recorder.quitRequested);
        }

        [Fact]
        public void TheGunIsReadFromSpaceZAndXOffThePhone()
        {
            Enter("IN11");
            var gun = BluetoothManager.Instance;
            // The gun is not connected and is still connecting, so its buttons are read from the
            // keyboard.
            Assert.False(gun.IsConnectted);
            Assert.True(gun.Connectting);
            Run("hold Z");
            Run("tick");
            // Z counts as held, but gives no press on the first tick.
            Assert.True(gun.OnButton());
            Assert.False(gun.OnButtonDown());
            Run("release Z");
            Run("hold X");
            Run("tick");
            // X gives a press on its first tick and counts as held after that.
            Assert.True(gun.OnButtonDown());
            Run("tick");
            Assert.True(gun.OnButton());
            Assert.False(gun.OnButtonDown());
            // Only the X press played an effect.
            Assert.Equal(new[] { "-" }, Effects());
        }
    }
}
