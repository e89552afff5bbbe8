/*
 * Loads the Main scene in the test host and checks that its typed commands answer: tick reports
 * the frame reached, tree lists the hierarchy and show describes a component's fields.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HostTests : Play
    {
        [Fact]
        public void MainStartsAndAnswersTypedCommands()
        {
            Load("Main");
            Assert.StartsWith("frame 50", Run("tick 50"));
            string tree = Run("tree");
            Assert.Contains("MainControl [MainControl]", tree);
            Assert.Contains("GameCard(Clone)", tree);
            Assert.Contains("CoverFlow: cardPrefab=GameCard", Run("show LobbyCanvas/CoverFlowUI/CoverFlow"));
            Assert.Empty(Recorder.exceptions);
        }
    }
}
