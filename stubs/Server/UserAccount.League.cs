// Stand-in game server: the league state of an account, as the League commands keep it.
using System.Collections.Generic;

namespace Server
{
    public partial class UserAccount
    {
        /// <summary>
        /// The weekly class now (the game's LeagueWeeklyClass): set anew when last week's reward
        /// is taken.
        /// </summary>
        public short leagueClass;
        /// <summary>
        /// Scores by week number and by day number (LeagueCommand.Week, LeagueCommand.Day).
        /// </summary>
        public Dictionary<long, int> weekScores = new Dictionary<long, int>();
        public Dictionary<long, int> dayScores = new Dictionary<long, int>();
        /// <summary>
        /// The best score of each song by week number and by day number.
        /// </summary>
        public Dictionary<long, Dictionary<short, int>> weekBests = new Dictionary<long, Dictionary<short, int>>();
        public Dictionary<long, Dictionary<short, int>> dayBests = new Dictionary<long, Dictionary<short, int>>();
        /// <summary>
        /// The leader card by week number and by day number: the card sent with the account's best
        /// play of the period (none when that play sent none).
        /// </summary>
        public Dictionary<long, Card> weekLeaderCards = new Dictionary<long, Card>();
        public Dictionary<long, Card> dayLeaderCards = new Dictionary<long, Card>();
        /// <summary>
        /// The last week whose reward was taken, and the class the account played it in.
        /// </summary>
        public long rewardedWeek;
        public short rewardedWeekClass;
        /// <summary>
        /// The last day whose reward was taken.
        /// </summary>
        public long rewardedDay;
    }
}
