using System;
using System.IO;
using System.Linq;
using com.quaretra.superstar.app.control;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The operator and channel editions of the device's SDK, set as the SDK stand-in reads them.
    /// </summary>
    [Collection("Game")]
    public class EditionTests
    {
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        private static void Tap(string name)
        {
            Assert.True(Host.Tap(name), name);
            Host.Settle(0.5f);
        }

        /// <summary>
        /// The operator's lobby menu: About shows the version, Help its popup, More games the
        /// operator's page.
        /// </summary>
        [Fact]
        public void OperatorMenuOpensAboutHelpAndMoreGames()
        {
            Environment.SetEnvironmentVariable("SDK_OPERATOR", "EDITON_EGAME");
            GameServer server = TestServer.Start();
            TextWriter error = Console.Error;
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                Tap("OpMenu/BtnAbout");
                Assert.True(OnScreen("Popup_Notice_1Btn/MessageBase/Message: 再踢一脚V1.0.0"));
                Tap("Popup_Notice_1Btn/BtnOk");
                Tap("OpMenu/BtnHelp");
                Assert.True(OnScreen("Popup_Long_1Btn/TitleBase/TitleLabel: 帮助"));
                Tap("Popup_Long_1Btn/BtnOk");

                var log = new StringWriter();
                Console.SetError(log);
                Tap("OpMenu/BtnMoreGame");
                Assert.Contains("more games page: opened", log.ToString());
                Assert.Empty(Host.Errors);
            }
            finally
            {
                Console.SetError(error);
                Environment.SetEnvironmentVariable("SDK_OPERATOR", null);
                server.Stop();
            }
        }

        /// <summary>
        /// The channel's sign-in at the title plays a guest account of the device; the profile's
        /// logout ends it and goes back to the title.
        /// </summary>
        [Fact]
        public void ChannelSignsInAndLogsOutFromTheProfile()
        {
            Environment.SetEnvironmentVariable("SDK_CHANNEL", "001169");
            GameServer server = TestServer.Start();
            try
            {
                TestGame.Start();
                Tap("BtnCheck");
                Tap("AgreeCommonBtn");
                Assert.Null(Host.Find("BtnLogin"));
                Tap("BtnKameleon5DSYLogin");
                Host.Settle(5f);
                Assert.True(OnScreen("TextTouchKameleon5DSY/Label"));
                Assert.True(LoginControl.IsLogined);
                Tap("BtnTutorial");
                Host.Settle(8f);

                Tap("BtnProfile");
                Tap("BtnSupportAndLogout_Logout");
                Assert.False(LoginControl.IsLogined);
                Assert.Equal(SceneControl.SCENE_TYPE.Title, SceneControl.SceneId);
                Assert.True(OnScreen("[TitleScene/MainPanel/SelectBase/BtnKameleon5DSYLogin]"));
                Assert.Empty(Host.Errors);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SDK_CHANNEL", null);
                server.Stop();
            }
        }
    }
}
