using System;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// League requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class League
    {
        /// <summary>
        /// The weekly league of the player's class.
        /// </summary>
        public static Client.NetworkHandler getWeeklyRank(Action<Client.NetworkHandler, LeagueRankInfo> callback)
        {
            return Client.instance.send("League/getWeeklyRank", null, handle => callback(handle, handle.result<LeagueRankInfo>()));
        }

        /// <summary>
        /// Claims the reward of last week ("leagueWeeklyReward") and moves the player's class.
        /// </summary>
        public static Client.NetworkHandler getWeeklyReward(Action<Client.NetworkHandler, LeagueRewardInfo> callback)
        {
            return Client.instance.send("League/getWeeklyReward", null, handle => callback(handle, handle.result<LeagueRewardInfo>()));
        }

        /// <summary>
        /// The daily league.
        /// </summary>
        public static Client.NetworkHandler getDailyRank(Action<Client.NetworkHandler, LeagueRankInfo> callback)
        {
            return Client.instance.send("League/getDailyRank", null, handle => callback(handle, handle.result<LeagueRankInfo>()));
        }

        /// <summary>
        /// Claims the reward of yesterday ("leagueDailyReward").
        /// </summary>
        public static Client.NetworkHandler getDailyReward(Action<Client.NetworkHandler, LeagueRewardInfo> callback)
        {
            return Client.instance.send("League/getDailyReward", null, handle => callback(handle, handle.result<LeagueRewardInfo>()));
        }
    }
}
