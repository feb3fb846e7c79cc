using System;
using System.Linq;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.popup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class AttendanceTests
    {
        // On 11 July 2026 (the 1st is a Wednesday, so day d is cell d + 2) today gives 2 diamonds;
        // with days 9 and 10 attended, today's claim makes a streak of 3 (500 rhythm points).
        static void EnterLobby(Server.GameServer server, int diamond)
        {
            // ClockOffset is added to the device's clock, so subtracting DateTime.Now puts the
            // server's now at noon on 11 July.
            server.ClockOffset = new DateTime(2026, 7, 11, 12, 0, 0) - DateTime.Now;
            // The callback edits the server's account before the lobby loads, so the client reads
            // the seeded days and diamonds.
            TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                // Days 9 and 10 make a two-day run ending yesterday, which the gauge shows as 2 of
                // 31 before today's claim.
                a.attendance.Add(new DateTime(2026, 7, 9));
                a.attendance.Add(new DateTime(2026, 7, 10));
                a.diamond = diamond;
            });
        }

        static void Tap(string name)
        {
            // Passing the name as the message makes a failed tap report which object could not be
            // found.
            Assert.True(Host.Tap(name), name);
            // Half a second of settling lets popups open or close before the next tap or check.
            Host.Settle(0.5f);
        }

        static bool Shows(string text)
        {
            // EndsWith matches a text however long the object path in front of it is.
            return Host.Screen().Any(l => l.EndsWith(text));
        }

        [Fact]
        public void ClaimingTodayGivesItsRewardAndTheStreakReward()
        {
            var server = TestServer.Start();
            EnterLobby(server, 50);
            // The popup is already open after entering the lobby, with nothing tapped yet.
            var popup = (AttendancePopup)Popup.Get("Popup_Attendance");
            Assert.True(popup.FocusBox.gameObject.activeSelf);
            // Cell 13 is 11 July (11 + 2), today, so its receive button is shown.
            Assert.True(popup.CalendarObjects[13].ButtonReceive.gameObject.activeSelf);
            // July has 31 days, so two days of streak fill 2/31 ≈ 0.065; the comparison is to 3
            // decimal places.
            Assert.Equal(2f / 31, popup.ConsGauge.fillAmount, 3);

            // Leaving before today's claim only warns.
            Tap("Popup_Attendance/BtnOk");
            Assert.True(Shows("You have not checked in today yet. Tap today's reward first."));
            Tap("BtnOk");

            // Today's claim: its reward popup comes first, then a message box leads to the streak
            // reward.
            Tap("13/ButtonReceive");
            Assert.True(Shows("CashText: +2"));
            Tap("BtnOk");
            Tap("MsgBoxButton");
            Assert.True(Shows("GoldText: +500"));
            Tap("BtnOk");

            // 50 seeded diamonds plus today's 2.
            Assert.Equal(52, UserControl.Diamond);
            // The 10,000 rhythm points the lobby starts with plus the streak's 500.
            Assert.Equal(10500, UserControl.RhythmPoint);
            Assert.True(popup.CalendarObjects[13].CheckBox.gameObject.activeSelf);
            // The claim lengthens the run to three days: 3/31 ≈ 0.097.
            Assert.Equal(3f / 31, popup.ConsGauge.fillAmount, 3);
            Tap("Popup_Attendance/BtnOk");
            // With today claimed, OK closes the popup instead of warning.
            Assert.Null(Popup.Get("Popup_Attendance"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        // The calendar open at midnight on 31 July: the first tap tells of the new month and brings
        // August's calendar (the 1st is a Saturday, cell 6), where the 1st is today.
        [Fact]
        public void TheMonthChangingWhileOpenRebuildsTheCalendar()
        {
            var server = TestServer.Start();
            // 23:00 on 31 July, so the calendar opens on July's last day.
            server.ClockOffset = new DateTime(2026, 7, 31, 23, 0, 0) - DateTime.Now;
            var account = TestGame.StartToLobbyAfterTutorial(server);
            Assert.True(Shows("CalendarToday: Today: 7/31"));
            // Far from the device's clock, the game takes the server's time again.
            server.ClockOffset = new DateTime(2026, 8, 1, 0, 0, 10) - DateTime.Now;
            // The long settle gives the client time to follow the server's new time before the
            // next tap.
            Host.Settle(30f);

            // Cell 6 still belongs to July's layout (day 4) when tapped, so this tap meets the
            // month change instead of a claim.
            Tap("6/ButtonReceive");
            Assert.True(Shows("The month has changed. The calendar will be refreshed."));
            Tap("BtnOk");
            Assert.True(Shows("CalendarToday: Today: 8/1"));
            Assert.True(Shows("CalendarObjects/6/DayLabel: 1"));
            // In August's layout cell 6 is the 1st, today, so this tap claims it.
            Tap("6/ButtonReceive");
            Assert.True(Shows("GoldText: +200"));
            // The server has recorded 1 August as attended.
            Assert.Contains(new DateTime(2026, 8, 1), account.attendance);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void FillingAMissedDaySpendsDiamonds()
        {
            var server = TestServer.Start();
            EnterLobby(server, 50);

            // Cell 7 is 5 July (7 - 2), a past day that was not attended.
            Tap("7/ButtonReceive");
            // Filling it costs 10 diamonds, which the confirm button shows before spending.
            Assert.True(Shows("BtnUseCostLabel: 10"));
            Tap("BtnUseBase");
            Assert.True(Shows("GoldText: +500"));
            Tap("BtnOk");
            Tap("MsgBoxButton");

            Assert.True(((AttendancePopup)Popup.Get("Popup_Attendance")).CalendarObjects[7].CheckBox.gameObject.activeSelf);
            // 50 seeded diamonds minus the cost of 10.
            Assert.Equal(40, UserControl.Diamond);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void FillingAMissedDayNeedsEnoughDiamonds()
        {
            var server = TestServer.Start();
            // 5 diamonds, fewer than the 10 that filling a day costs.
            EnterLobby(server, 5);

            Tap("7/ButtonReceive");
            Tap("BtnUseBase");
            Assert.True(Shows("Not enough diamonds."));
            Tap("BtnOk");

            // The refused fill leaves day 5 unchecked and the diamonds untouched.
            Assert.False(((AttendancePopup)Popup.Get("Popup_Attendance")).CalendarObjects[7].CheckBox.gameObject.activeSelf);
            Assert.Equal(5, UserControl.Diamond);
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
