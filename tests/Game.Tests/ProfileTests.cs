/*
 * Drives the profile popup from the lobby against a test server. It checks that a setting chosen
 * there survives the game quitting and starting again on the same data folder, and that a guest
 * can sign up. It also checks that an email already in use or a refused nickname leaves the server
 * account as it was.
 */
using System;
using System.Linq;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.control;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ProfileTests
    {
        /// <summary>
        /// True when any line of the current screen dump contains the text as a substring, so a
        /// full path with its label or just the label's text both match.
        /// </summary>
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        /// <summary>
        /// Fails the test, naming the input field, when the text cannot be typed into it.
        /// </summary>
        private static void Type(string input, string text)
        {
            Assert.True(Host.Type(input, text), input);
        }

        /// <summary>
        /// Fails with the button's name when the tap finds nothing, then lets half a second pass so
        /// the next assertion sees what the tap opened.
        /// </summary>
        private static void Tap(string name)
        {
            Assert.True(Host.Tap(name), name);
            Host.Settle(0.5f);
        }

        [Fact]
        public void SettingsChangedInTheOwnProfileStayOverARestart()
        {
            var server = TestServer.Start();
            TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            // The game's data folder; the restart below is given the same folder so the saved
            // settings are read back.
            string dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_PATH");

            Tap("BtnProfile");
            Assert.True(OnScreen("Popup_Info/TitleBase/TitleLabel: " + LocaleControl.GetString(40102001)));
            Assert.True(OnScreen("Popup_Info/LevelText: 1"));
            Assert.True(OnScreen("Popup_Info/ExpText: " + string.Format(LocaleControl.GetString(42013003), 0, 100)));
            // Sync option 3 and the low performance option map to NoteSync 3 and Quality 0, as the
            // two asserts below check before the restart.
            Tap("Popup_Info/My/SyncLayout/BgmSync/3");
            Tap("Popup_Info/My/SyncLayout/Performance/PerformanceLow");
            Assert.Equal(3, Setting.NoteSync);
            Assert.Equal(0, Setting.Quality);

            // After the restart the profile popup is opened anew, so its checkboxes reflect what
            // was loaded, not what was left in memory.
            Application.Quit();
            TestGame.Start(dataFolder);
            Host.Settle(5f);
            Tap("BtnTutorial");
            Tap("BtnProfile");

            Assert.True(Host.Find("Popup_Info/My/SyncLayout/BgmSync/3").GetComponent<UICheckbox>().isChecked);
            Assert.False(Host.Find("Popup_Info/My/SyncLayout/BgmSync/0").GetComponent<UICheckbox>().isChecked);
            Assert.True(Host.Find("Popup_Info/My/SyncLayout/Performance/PerformanceLow").GetComponent<UICheckbox>().isChecked);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void GuestSignsUpAndBecomesAMember()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            Tap("BtnProfile");
            Tap("BtnGuestSignUp");
            Type("Popup_Sign_Up/EmailInput", "new@example.com");
            Type("Popup_Sign_Up/PasswordInput", "secret99");
            Tap("Popup_Sign_Up/BtnSignUp");
            Assert.True(OnScreen(LocaleControl.GetString(110703001)));
            Tap("Popup_Notice_1Btn/BtnOk");

            // Both are read after the notice is closed: the email from the server account, the
            // membership from the client's login state.
            Assert.Equal("new@example.com", account.email);
            Assert.True(LoginControl.IsRegularMember);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void SignUpWithAnEmailInUseIsRefused()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            Tap("BtnProfile");
            Tap("BtnGuestSignUp");
            Type("Popup_Sign_Up/EmailInput", "player@example.com");
            Type("Popup_Sign_Up/PasswordInput", "secret99");
            Tap("Popup_Sign_Up/BtnSignUp");

            // The refusal names the email ahead of the localized text; the guest keeps no email
            // and stays a non-member.
            Assert.True(OnScreen("Popup_Notice_1Btn/MessageBase/Message: player@example.com " + LocaleControl.GetString(111203002)));
            Assert.Null(account.email);
            Assert.False(LoginControl.IsRegularMember);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void ABadNicknameIsRefused()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            Tap("BtnProfile");
            Tap("Popup_Info/My/BtnModify");
            Type("Popup_Info_Edit/NicknameInput", "superadmin");
            Tap("Popup_Info_Edit/BtnName");

            Assert.True(OnScreen("Popup_Notice_1Btn/MessageBase/Message: " + LocaleControl.GetString(124203001)));
            // The refused name is not stored: the nickname stays empty, as the new player had it.
            Assert.Equal("", account.nickname);
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
