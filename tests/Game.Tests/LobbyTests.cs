/*
 * Drives the lobby scene "Main" through the Play harness and checks its cover flow of game cards:
 * which game list fills it (built-in, stored or downloaded), how clicks centre and launch cards,
 * and the score, push, update and language UI around it. Each test loads Main and ticks before
 * asserting, so the lobby's start-up has run. Cards and Card read CoverFlow.photos, the static
 * list the lobby fills. Tests share state through the PlayerPrefs key Lang.language + "JSON" and
 * through icon files under Data.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LobbyTests : Play
    {
        /// <summary>
        /// ToArray takes a snapshot in list order, so tests can index cards by their position in
        /// the cover flow.
        /// </summary>
        GameObject[] Cards() { return CoverFlow.photos.ToArray(); }
        /// <summary>
        /// First throws when no card has that gamename, so a missing game fails at the lookup
        /// rather than at a later assertion.
        /// </summary>
        gameinfo Card(string name) { return Cards().Select(c => c.GetComponent<gameinfo>()).First(g => g.gamename == name); }

        [Fact]
        public void StartShowsTheDefaultListThenStoresTheServerListAndCachesExternalIcons()
        {
            // With no stored list, the first start shows the 10 built-in games, and the fish card
            // uses the built-in texture named A1.
            Load("Main");
            Run("tick 10");
            Assert.Equal(10, Cards().Length);
            Assert.Equal("A1", Card("Fish Capture").GetComponentInChildren<RawImage>().texture.name);
            // The 60 extra ticks let the server list arrive. It is then stored under the language
            // key, and the external icon is written to Data under the Md5Sum of its path.
            Run("tick 60");
            Assert.Contains("com.example.gunduel", PlayerPrefs.GetString(Lang.language + "JSON", ""));
            Assert.True(File.Exists(Path.Combine(Data, MainControl.sharedInstance.Md5Sum("icons/gunduel.png"))));

            // On reload the stored list wins and adds one card (11), and Gun Duel's icon is read
            // from the cached file, which is 64 wide.
            Load("Main");
            Run("tick 10");
            Assert.Equal(11, Cards().Length);
            Assert.Equal(64, Card("Gun Duel").GetComponentInChildren<RawImage>().texture.width);
        }

        [Fact]
        public void AStoredListWinsAndOnlyEnabledGamesGetACard()
        {
            // This is a format template: the doubled braces are literal JSON braces, {0} is
            // isEnabled, {1} is gameId and {2} is gameName.
            string game = "{{\"isEnabled\":\"{0}\",\"gameId\":\"{1}\",\"gameName\":\"{2}\",\"gameDetails\":\"\",\"gameIconUrl\":\"\",\"gameMaxImgUrl\":\"\",\"iPhoneGameUrlScheme\":\"Runner\",\"androidGamePackageName\":\"\",\"iPhoneGameUrl\":\"\",\"androidGameUrl\":\"\",\"isInnerGame\":\"1\",\"isUpdateIcon\":\"0\",\"gameVersion\":\"1\"}}";
            PlayerPrefs.SetString(Lang.language + "JSON", "{\"data\":[" + string.Format(game, 1, 1, "On") + "," + string.Format(game, 0, 2, "Off") + "]}");
            Load("Main");
            Run("tick 10");
            Assert.Equal(new[] { "On" }, Cards().Select(c => c.GetComponent<gameinfo>().gamename));
        }

        [Fact]
        public void AServerListThatLacksAKeyIsNotStored()
        {
            // Builds a local cdn folder whose domain config points back at itself through file
            // URLs, so the download never leaves the disk.
            var cdn = Path.Combine(Data, "cdn");
            Directory.CreateDirectory(Path.Combine(cdn, "android"));
            File.WriteAllText(Path.Combine(cdn, "domain_config.json"), "{\"domainURL\":\"file://" + cdn + "/\",\"resourceDownloadURL\":\"file://" + cdn + "/\"}");
            // Renaming isInnerGame removes a required key. The broken list is written under every
            // language suffix, so the machine's language cannot pick an intact file.
            var list = File.ReadAllText(Path.Combine(Setup.Root, "stubs/cdn/android/gamelist_main_en.json")).Replace("isInnerGame", "inner");
            foreach (var suffix in new[] { "", "_en", "_ja", "_ko", "_ru", "_es" }) File.WriteAllText(Path.Combine(cdn, "android", "gamelist_main" + suffix + ".json"), list);
            Load("Main");
            // Set runs after Load but before any tick, so the download reads the local config.
            MainControl.sharedInstance.Set("DOMAIN_CFG_URL", "file://" + cdn + "/domain_config.json");
            Run("tick 60");
            Assert.Equal("", PlayerPrefs.GetString(Lang.language + "JSON", ""));
            Assert.Equal(10, Cards().Length);
        }

        [Fact]
        public void AnOffCentreCardSlidesToTheCentreAndDrawsOnTop()
        {
            Load("Main");
            Run("tick 10");
            var third = Cards()[2];
            // A click on a card that is not centred only slides it: currentIndex becomes 2, its x
            // becomes 0, and it is moved to the last child so it draws on top. Its left neighbour
            // sits one step away at -300.
            third.GetComponentInChildren<Button>().Click();
            Assert.Equal(2, CoverFlow.currentIndex);
            Assert.Equal(0f, third.transform.localPosition.x);
            Assert.Equal(third.transform, third.transform.parent.GetChild(third.transform.parent.childCount - 1));
            Assert.Equal(-300f, Cards()[1].transform.localPosition.x);
            // two cards as far from the centre draw in either order
            Assert.Equal(0, new myComparer().Compare(Cards()[1], Cards()[3]));
        }

        [Fact]
        public void TheCentredCardStartsItsGameOnTopOfTheLobbyAndEscapeLeavesIt()
        {
            Load("Main");
            Run("tick 10");
            var card = Card("Wave Defence").gameObject;
            // The first click centres the card and the second click, on a centred card, starts its
            // game behind the loading UI.
            card.GetComponentInChildren<Button>().Click();
            Assert.Equal(0f, card.transform.localPosition.x);
            card.GetComponentInChildren<Button>().Click();
            Assert.True(Obj("LobbyCanvas/loadingUI").activeSelf);
            Run("tick 5");
            Assert.Equal("WaveDefence", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.True(Obj("LobbyCanvas/returnUI").activeSelf);
            Assert.False(Obj("LobbyCanvas/loadingUI").activeSelf);
            Assert.False(Obj("LobbyCanvas/CoverFlowUI").activeSelf);

            // R does not leave the game. Only Escape unloads WaveDefence and restores the cover
            // flow, with the card still centred.
            Run("key R");
            Run("tick 5");
            Assert.Contains("scene WaveDefence (active)", Run("tree"));
            Run("key Escape");
            Run("tick 5");
            Assert.DoesNotContain("WaveDefence", Run("tree"));
            Assert.True(Obj("LobbyCanvas/CoverFlowUI").activeSelf);
            Assert.False(Obj("LobbyCanvas/returnUI").activeSelf);
            Assert.Equal(0f, card.transform.localPosition.x);
        }

        [Fact]
        public void TheFirstArGameCardLoadsTheHubWithItsPassDataAndNoReturnButton()
        {
            Load("Main");
            Run("tick 10");
            // Card 0 is already centred, so one click launches it. It passes A1 as passdata and
            // opens the IN11 hub without the return button.
            Cards()[0].GetComponentInChildren<Button>().Click();
            Run("tick 5");
            Assert.Equal("A1", MainControl.passdata);
            Assert.Equal("IN11", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.False(Obj("LobbyCanvas/returnUI").activeSelf);
        }

        [Fact]
        public void AnExternalCardGoesToThePlatformWhichAnswersNothingOffThePhone()
        {
            Load("Main");
            // The 80 ticks store the server list, so after the reload the Gun Duel card exists.
            Run("tick 80");
            Load("Main");
            Run("tick 10");
            var card = Card("Gun Duel");
            // moveSlider centres the card first, so the click opens the game instead of sliding.
            CoverFlow.sharedInstance.moveSlider(CoverFlow.photos.IndexOf(card.gameObject));
            card.GetComponentInChildren<Button>().Click();
            Run("tick 5");
            // Off the phone the platform call is only logged and answers nothing, so isShow stays
            // false and the scene stays Main.
            Assert.Contains("open param 11", Logs);
            Assert.False(card.isShow);
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void GameOverShowsThisScoreAndTheBestKeptPerScene()
        {
            Load("Main");
            Run("tick 10");
            // A score of 30 then 20: ThisScore shows the latest, and the best stays 30 under
            // "high" plus the scene name, here "highMain".
            Run("call MainControl MainControl.GameOver 30");
            Run("call MainControl MainControl.GameOver 20");
            Assert.True(Obj("LobbyCanvas/ScorePanel").activeInHierarchy);
            Assert.EndsWith("20", Get<Text>("LobbyCanvas/ScorePanel/ThisScore").text);
            Assert.EndsWith("30", Get<Text>("LobbyCanvas/ScorePanel/BestScore").text);
            Assert.Equal(30, PlayerPrefs.GetInt("highMain", 0));
        }

        [Fact]
        public void PushMessagesOpenTheirPageAndTheUpdateButtonIsWiredButHidden()
        {
            Load("Main");
            Run("tick 10");
            Assert.True(Obj("LobbyCanvas/pushInfoUI").activeSelf);
            // Single also proves the button opened exactly one page.
            Assert.StartsWith("clicked", Run("click LobbyCanvas/pushInfoUI/PushInfo(Clone)/Button"));
            Assert.Equal("https://example.com/news/season", Recorder.openedUrls.Single());
            Assert.False(Obj("LobbyCanvas/updateUI").activeSelf);
            // The update panel is hidden, but its button already has one listener.
            Assert.Equal(1, Get<Button>("LobbyCanvas/updateUI/BtnUpdate").onClick.ListenerCount);
        }

        [Fact]
        public void GunStateAndDownloadBarsFollowTheBridgeOffThePhone()
        {
            Load("Main");
            Run("tick 10");
            // Off the phone the bridge reports no gun, so bnok shows, bok stays hidden and no card
            // shows a download bar.
            Assert.False(Obj("LobbyCanvas/UI/bok").activeSelf);
            Assert.True(Obj("LobbyCanvas/UI/bnok").activeSelf);
            Assert.All(Cards(), c => Assert.False(c.transform.Find("Progress Bar").gameObject.activeSelf));
        }

        [Fact]
        public void FixedLabelsShowTheirTextInTheMachinesLanguage()
        {
            // For each culture, the lobby's loading label and the Wave Defence game-over title
            // follow the machine's language. A damage of 150 empties the HP so the title appears.
            foreach (var (culture, loading, lose) in new[] { ("en-US", "Loading...", "You lose"), ("zh-CN", "加载中...", "失败了") })
            {
                Language(culture);
                Load("Main");
                Run("tick");
                Assert.Equal(loading, Text("LobbyCanvas/loadingUI/Text"));
                Run("call MainControl MainControl.loadScene WaveDefence");
                Run("tick 5");
                Run("call GameControl PlayerControl.Damege 150");
                Run("tick");
                Assert.Equal(lose, Text("Canvas/GameOverPlane/Title"));
            }
        }
    }
}
