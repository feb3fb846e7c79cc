/*
 * Tests the in-game web view. A page opened by URL shows the title from its query in the bar and,
 * with bgm=pause, pauses the music until the bar is closed. A message from the page that the game
 * cannot read is refused with only a warning on stderr. If the terms page cannot load, a retry
 * popup appears, and its OK loads the page again once the server is back. Each test stops
 * whichever server is current in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using com.quaretra.superstar.app.control;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class WebViewTests
    {
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        [Fact]
        public void APageLoadsWithItsTitleInTheBarAndCloseHidesIt()
        {
            var server = TestServer.Start();
            try
            {
                TestGame.Start();
                // Music is started first, so that the page's pause and the close's resume can be
                // seen on the first player.
                BgmPlayer.PlaySingle(AssetControl.BGM_MAIN, true);

                // The query's %20 decodes to a space, which gives the bar's "Weekend Event".
                ViewControl.OpenWebBrowser("http://res.game.example/event/index.html?title=Weekend%20Event&bgm=pause");
                Host.Settle(1.5f);
                Assert.True(OnScreen("WebViewBar/Base/CenterLabel: Weekend Event"));
                Assert.True(BgmPlayer.GetAt(0).IsPaused);

                // Without the key the page's encrypted message is refused with a warning: no
                // scene is loaded and no popup opens.
                SceneControl.SCENE_TYPE scene = SceneControl.SceneId;
                // Console.Error is redirected to a StringWriter to capture the warning, and it is
                // restored before the asserts run.
                var log = new StringWriter();
                TextWriter stderr = Console.Error;
                Console.SetError(log);
                WebViewObject.SendFromPage(Uri.EscapeDataString("bm90IGEga2V5"));
                Host.Settle(0.5f);
                Console.SetError(stderr);
                Assert.Contains("Warning: CallFromJS Fail", log.ToString());
                // The scene is unchanged, which shows the refused message had no effect.
                Assert.Equal(scene, SceneControl.SceneId);
                Assert.False(OnScreen("Popup_"));
                Assert.True(Host.Tap("WebViewBar/Base/BtnClose"));
                Host.Settle(0.5f);
                Assert.False(OnScreen("WebViewBar"));
                // Closing the bar resumes the music that the page paused.
                Assert.False(BgmPlayer.GetAt(0).IsPaused);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TheTermsPageThatFailsShowsTheRetryPopupWhoseOkLoadsItAgain()
        {
            var server = TestServer.Start();
            try
            {
                TestGame.Start();
                // The server is stopped after the title has loaded, so only the later page load
                // fails.
                server.Stop();

                // The link on the title opens the terms page in the web view.
                Assert.True(Host.Tap("LinkTextSprite"));
                Host.Settle(1.5f);
                Assert.False(OnScreen("WebViewBar"));
                Assert.True(OnScreen("Popup_Notice_2Btn/BtnCancel/Label: Cancel"));

                server = GameServer.Start(int.Parse(server.Host.Split(':')[1]));
                Assert.True(Host.Tap("Popup_Notice_2Btn/BtnOk"));
                Host.Settle(0.5f);
                Assert.True(OnScreen("WebViewBar/Base/CenterLabel: Terms of Service"));
                Assert.False(OnScreen("Popup_Notice_2Btn"));
                Assert.True(Host.Tap("WebViewBar/Base/BtnClose"));
                Assert.Empty(Host.Errors);
            }
            finally
            {
                // server now holds the restarted instance, so this stops that one.
                server.Stop();
            }
        }
    }
}
