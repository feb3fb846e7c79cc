/*
 * Drives the title screen against a server started for each test: agreeing to the terms and making
 * a new guest, a returning device, e-mail login with a right and a wrong password, an unreachable
 * server, and a too-old client. Each test starts the server before the game, taps through the
 * screen and checks the screen dump and the game's static state. Each test then asserts that no
 * errors were logged and stops the server.
 */
using System.Linq;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class TitleTests
    {
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        [Fact]
        public void NewPlayerAgreesStartsANewGameAndTouchOpensTheLobby()
        {
            var server = TestServer.Start();
            TestGame.Start();
            // The agree button cannot be found before the check box is tapped.
            Assert.Null(Host.Find("AgreeCommonBtn"));

            // Tap reports whether it found the object, so each assert fails the test at the first
            // missing button.
            Assert.True(Host.Tap("BtnCheck"));
            Assert.True(Host.Tap("AgreeCommonBtn"));
            // Past 2,147 s of play the device id's microseconds no longer fit an int.
            Host.Wait(2200f);
            Assert.True(Host.Tap("BtnNewGame"));
            bool gauge = false;
            // Polls frame by frame, up to 100 frames, so the download gauge is seen while it is
            // shown instead of being skipped by a long Settle.
            for (int i = 0; i < 100 && !gauge; i++)
            {
                Host.RunFrame();
                gauge = OnScreen("FirstDownload/FirstDownloadBytesLabel");
            }
            Assert.True(gauge);
            Host.Settle(5f);

            // Single requires exactly one account with the client's code. Comparing that account's
            // diamonds and rhythm points shows the login result reached the client.
            var account = server.Accounts.Values.Single(a => a.accountCode == LoginControl.AccountCode);
            Assert.Equal(account.diamond, UserControl.Diamond);
            Assert.Equal(account.rhythmPoint, UserControl.RhythmPoint);
            Assert.True(OnScreen("TextTouch/Label"));
            Assert.True(Host.Tap("BtnTutorial"));
            // The tutorial's sync song first.
            Host.Settle(8f);
            Assert.Equal(SceneControl.SCENE_TYPE.Lobby, SceneControl.SceneId);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        /// <summary>
        /// The guest made from the title is the device's: the server keeps the id that the device
        /// still has after a restart.
        /// </summary>
        [Fact]
        public void ReturningPlayerLogsInByItself()
        {
            var server = TestServer.Start();
            string dataFolder = TestGame.StartToLobby();
            // The account count is taken before the restart, to prove the restart makes no new
            // guest.
            int accounts = server.Accounts.Count;
            string deviceId = server.Accounts.Values.Single(a => a.accountCode == LoginControl.AccountCode).deviceId;

            TestGame.Start(dataFolder);
            Host.Settle(5f);

            Assert.True(OnScreen("TextTouch/Label"));
            Assert.True(LoginControl.IsLogined);
            Assert.Equal(accounts, server.Accounts.Count);
            Assert.False(string.IsNullOrEmpty(deviceId));
            // The id the server stored must equal the one the device reports after the restart
            // from the same data folder.
            Assert.Equal(deviceId, Setting.GetUniqueID());
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        // A new device agrees to the terms and logs in with the seeded account's e-mail and this password.
        private static void LogInFromTheTitle(string password)
        {
            // The new data folder means the device has no login of its own.
            TestGame.Start();
            Host.Tap("BtnCheck");
            Host.Tap("AgreeCommonBtn");
            Assert.True(Host.Tap("BtnLogin"));
            Host.Settle(0.5f);
            Assert.True(Host.Type("Popup_Info_Login/EmailInput", "player@example.com"));
            Assert.True(Host.Type("Popup_Info_Login/PasswordInput", password));
            Assert.True(Host.Tap("Popup_Info_Login/BtnLogin"));
            Host.Settle(0.5f);
        }

        [Fact]
        public void LoginPopupLogsInWithEmailAndRestartsTheTitle()
        {
            var server = TestServer.Start();
            LogInFromTheTitle("star1234");
            // The OK of the success notice restarts the title. The 5 s settle lets it log in again
            // with the e-mail account.
            Assert.True(Host.Tap("Popup_Notice_1Btn/BtnOk"));
            Host.Settle(5f);

            Assert.True(OnScreen("TextTouch/Label"));
            Assert.Equal("SS100001", LoginControl.AccountCode);
            Assert.Equal("Player", UserControl.Nickname);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void LoginPopupWithAWrongPasswordGivesTheLoginFailedPopup()
        {
            var server = TestServer.Start();
            LogInFromTheTitle("wrong");

            Assert.True(OnScreen("Popup_Notice_1Btn/MessageBase/Message: " + LocaleControl.GetString(LocaleCode._110303001)));
            // The login popup stays open under the failure notice.
            Assert.True(OnScreen("Popup_Info_Login"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void ServerDownGivesTheNetworkFailedPopupAndRetryGoesOn()
        {
            var server = TestServer.Start();
            // Stopped before the game starts, so the game's first request finds nothing on the
            // port.
            server.Stop();
            TestGame.Start();
            Assert.True(OnScreen("Popup_Exception_2Btn/TitleBase/TitleLabel: " + LocaleControl.GetString(LocaleCode._121802001)));

            server = GameServer.Start(int.Parse(server.Host.Split(':')[1]));
            Assert.True(Host.Tap("Popup_Exception_2Btn/BtnOk"));
            Host.Settle(0.5f);

            Assert.False(OnScreen("Popup_Exception_2Btn"));
            // After the retry the title goes on to the terms.
            Assert.True(OnScreen("PolicyBase/AgreeCommonBtn/Label"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void OutdatedClientGetsTheClientUpdatedPopup()
        {
            var server = TestServer.Start();
            // Raising the server's minimum API version makes the test expect the client-update
            // popup instead of the title.
            server.Settings.minApiVersion = 2;
            TestGame.Start();

            Assert.True(OnScreen("Popup_Exception_1Btn/MessageBase/Message0: " + LocaleControl.GetString(LocaleCode._123103002)));
            // The terms are never shown to a client that must update.
            Assert.False(OnScreen("PolicyBase"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
