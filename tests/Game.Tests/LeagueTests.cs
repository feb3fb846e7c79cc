using System.Collections.Generic;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class LeagueTests
    {
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        /// <summary>
        /// A failed tap reports the popup's name; half a second of settling lets the next popup
        /// appear.
        /// </summary>
        private static void Ok(string popup)
        {
            Assert.True(Host.Tap(popup + "/BtnOk"), popup);
            Host.Settle(0.5f);
        }

        [Fact]
        public void LastWeeksFirstPlaceIsRewardedPromotedAndTheBoardsFollow()
        {
            var server = TestServer.Start();
            TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                TestGame.SkipDailyPopups();
                // A score in last week's slot puts the player alone at the top of last week's
                // board.
                a.weekScores[LeagueCommand.Week(server.Now) - 1] = 5000;
            });

            Assert.True(OnScreen("Popup_Weekly_League_Ranking/Rows/0/NumberScore: 5,000"));
            // The ranking shows the league the week was played in, before the promotion.
            Assert.True(OnScreen("Popup_Weekly_League_Ranking/LeagueClassLabel: Bronze League"));
            Ok("Popup_Weekly_League_Ranking");
            Assert.True(OnScreen("CKPopupLeagueResult/RankLabel: 1"));
            Assert.True(OnScreen("CKPopupLeagueResult/PromoteBase/PromoteLabel: Silver League"));
            Ok("CKPopupLeagueResult");
            // Bronze's first prize, then the notice that yesterday has no reward.
            Assert.True(OnScreen("Popup_Reward/Cash/CashText: +10"));
            Ok("Popup_Reward");
            Ok("Popup_Notice_1Btn");

            Assert.True(OnScreen("User/LeagueLabel: Silver League"));
            // 50 starting diamonds plus the first prize of 10.
            Assert.True(OnScreen("User/DiamondLabel: 60"));
            Assert.True(OnScreen("WeeklyRank/RewardCounts/0: 20"));
            // The remaining time moves with the clock, so only its shape is matched.
            Assert.Matches(@"DailyRank/TimeLabel: 00:\d\d:\d\d:\d\d", string.Join("\n", Host.Screen()));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void YesterdaysFirstPlaceShowsRankOne()
        {
            var server = TestServer.Start();
            // Yesterday's day number, one below today's.
            long yesterday = LeagueCommand.Day(server.Now) - 1;
            // The other account scored 500, below the player's 1000, so the player ranks first.
            server.Accounts[100001].dayScores[yesterday] = 500;
            TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                TestGame.SkipDailyPopups();
                a.dayScores[yesterday] = 1000;
            });

            Assert.True(OnScreen("Popup_Daily_League_Result/RankLabel: 1"));
            Ok("Popup_Daily_League_Result");
            Assert.True(OnScreen("Popup_Reward/Cash/CashText: +5"));
            Ok("Popup_Reward");
            // 50 starting diamonds plus yesterday's 5.
            Assert.True(OnScreen("User/DiamondLabel: 55"));
            Assert.True(OnScreen("DailyRank/TitleLabel: Daily League"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void WithNoRewardTheBoardsComeAtOnceAndARowShowsItsPlayer()
        {
            var server = TestServer.Start();
            // Scores for the current week only, so no result or reward popup comes on entry.
            server.Accounts[100001].weekScores[LeagueCommand.Week(server.Now)] = 300;
            // Best scores by music code; the slots show music 53 first, then music 51's score of
            // 100.
            server.Accounts[100001].weekBests[LeagueCommand.Week(server.Now)] = new Dictionary<short, int> { { 53, 200 }, { 51, 100 } };
            // The leader card the other player's row shows as their card.
            server.Accounts[100001].weekLeaderCards[LeagueCommand.Week(server.Now)] = new UserAccount.Card { objectID = 1, code = 1101, level = 1 };
            TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());

            // No popup of any kind opened on entry.
            Assert.False(OnScreen("Popup_"));
            Assert.True(OnScreen("WeeklyRank/WorldRankingObjects/5/NumberScore: 300"));
            // Row 5 holds the other account's 300, and tapping it opens that player's information.
            Assert.True(Host.Tap("WeeklyRank/WorldRankingObjects/5"));
            Host.Settle(0.5f);
            Assert.True(OnScreen("Popup_Info/UserName: Player"));
            Assert.True(OnScreen("TopWeeklyRank/Slots/0/MusicName: Neon Run"));
            Assert.True(OnScreen("TopWeeklyRank/Slots/1/Score: 100"));
            Assert.True(OnScreen("Popup_Info/LeaderCardName: Mira"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
