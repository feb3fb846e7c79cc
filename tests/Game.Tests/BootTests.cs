using System.Linq;
using com.quaretra.superstar.app.control;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class BootTests
    {
        /// <summary>
        /// Contains matches a text anywhere in a screen line, including inside an object path.
        /// </summary>
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        [Fact]
        public void GameStartsThroughEntryAtTheTitleWithTheVersion()
        {
            var server = TestServer.Start();
            TestGame.Start();

            Assert.Equal(SceneControl.SCENE_TYPE.Title, SceneControl.SceneId);
            // The title is reached through the entry scene, which is left as the previous scene.
            Assert.Equal(SceneControl.SCENE_TYPE.Entry, SceneControl.PrevSceneId);
            Assert.Contains("TitleScene/MainPanel/Version: " + VersionControl.VersionStringDevelopment, Host.Screen());
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void BackOnTheTitleAsksToExitAndOkQuits()
        {
            var server = TestServer.Start();
            TestGame.Start();

            // The back key on the title opens the exit popup; its title comes from the locale
            // table.
            Host.Back();
            Host.Settle(0.5f);
            Assert.True(OnScreen("Popup_Exit/TitleBase/TitleLabel: " + LocaleControl.GetString(LocaleCode._120302001)));

            Assert.True(Host.Tap("Popup_Exit/BtnCancel"));
            Host.Settle(0.5f);
            Assert.False(OnScreen("Popup_Exit"));
            // Cancel only closes the popup; the game keeps running.
            Assert.False(Host.HasQuit);

            Host.Back();
            Host.Settle(0.5f);
            Assert.True(Host.Tap("Popup_Exit/BtnOk"));
            Assert.True(Host.HasQuit);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void OneSceneRequestWaitsForTheLoadAndAnotherIsDropped()
        {
            var server = TestServer.Start();
            TestGame.Start();
            bool second = false;
            bool third = false;

            // The first request starts a load of the title; the next two arrive while it runs.
            SceneControl.OpenScene(SceneControl.SCENE_TYPE.Title);
            SceneControl.OpenScene(SceneControl.SCENE_TYPE.Title, () => { second = true; });
            SceneControl.OpenScene(SceneControl.SCENE_TYPE.Title, () => { third = true; });
            Host.Settle(0.5f);

            // The second request's callback runs once the load finishes, while the third's never
            // runs.
            Assert.True(second);
            Assert.False(third);
            Assert.Equal(SceneControl.SCENE_TYPE.Title, SceneControl.SceneId);
            Assert.True(OnScreen("TitleScene/MainPanel/Version: "));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
