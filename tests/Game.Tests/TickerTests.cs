/*
 * Tests the lobby's scrolling notice bar. Each test starts the server, brings a new player to the
 * Lobby past the tutorial and the daily popups, and waits for the notification connection. It then
 * has the server send a notice and checks the screen dump for the text that should appear on the
 * bar. The tests belong to the "Game" collection, so they run one at a time because they share the
 * game's static state.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using com.quaretra.superstar.app.control;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class TickerTests
    {
        private const string Bar = "GamePanels/Noti/MessagePanel/MessageList/";

        private static bool OnBar(string text)
        {
            // A screen line holds an object path, then ": ", then the label's text. For example,
            // ".../MessageList/...: Maintenance at 10:00" counts as on the bar for "Maintenance at
            // 10:00".
            return Host.Screen().Any(line => line.Contains(Bar) && line.EndsWith(": " + text));
        }

        // The notice socket runs on the wall clock: frames run until it has done its part.
        private static void RunUntil(Func<bool> done)
        {
            // The Stopwatch measures real time, so the 10 s bound does not depend on how much game
            // time each frame advances.
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 10)
            {
                Host.RunFrame();
                // The 10 ms pause leaves wall-clock time for the socket's work between frames.
                Thread.Sleep(10);
            }
            // Checks again after the loop, so that a timeout fails the test instead of ending it
            // quietly.
            Assert.True(done());
        }

        // A new player in the Lobby after the tutorial, whose layout shows the bar
        // (ViewControl.UpdateScene).
        private static UserAccount StartLoggedIn(GameServer server)
        {
            // The setup ignores the account and writes the popups' seen marks into the signed-in
            // player's prefs before the restart on the same folder.
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            RunUntil(() => NotificationControl.IsConnected);
            return account;
        }

        [Fact]
        public void ANoticeOfTheGamesLanguageScrollsAcrossTheBarAndOneOfAnotherIsDropped()
        {
            var server = TestServer.Start();
            StartLoggedIn(server);

            // Adding 1 gives a language code unlike the game's. It is sent before the matching
            // notice, so by the time the matching one is on the bar the other has had its chance
            // to show.
            server.Notices.Notice((short)(LocaleControl.LanguageCode + 1), "Other language");
            server.Notices.Notice(LocaleControl.LanguageCode, "Maintenance at 10:00");
            RunUntil(() => OnBar("Maintenance at 10:00"));
            Assert.False(OnBar("Other language"));
            // It scrolls off the left end.
            Host.Wait(15f);
            Assert.False(OnBar("Maintenance at 10:00"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void AnAcquiredCardIsShownFromItsTemplate()
        {
            var server = TestServer.Start();
            var account = StartLoggedIn(server);
            // The nickname is set before the card is acquired, so the message built for it can
            // carry the name.
            account.nickname = "Kim";

            // 2102: Jun (dance) of Starlight, grade S, theme Summer.
            server.Notices.Acquire(account, 2102);

            string artist = "Jun " + LocaleControl.GetString(51003002);
            // The template's five placeholders are filled in order: nickname, group, artist, grade
            // and theme.
            RunUntil(() => OnBar(string.Format(LocaleControl.GetString(33013005), "Kim", "Starlight", artist, "S", "Summer")));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
