// Stand-in game server: the Game commands of the daily missions and the subscriber daily rewards.
using System;
using System.Linq;

namespace Server
{
    public static partial class GameCommand
    {
        const int NonexistentMission = -8011;
        const int NotClaimableMission = -8012;
        const int TimeoutMission = -8013;
        const int InvalidSubscribe = -8021;
        const int ExpireSubscribe = -8022;

        /// <summary>
        /// Today's missions with their progress.
        /// </summary>
        public static object getMissionStatus(Request request)
        {
            return Missions.Today(request.Account, request.Server.Now);
        }

        /// <summary>
        /// Gives the reward of a cleared mission once: -8011 for a mission the account does not
        /// have, -8013 for one of an earlier day, -8012 for one not cleared or already taken.
        /// </summary>
        public static object getMissionReward(Request request)
        {
            var account = request.Account;
            short missionID = request.Param<short>("missionID");
            var mission = account.missions.FirstOrDefault(m => m.missionID == missionID);
            if (mission == null)
                throw new ApiException(NonexistentMission);
            if (!Missions.IsToday(mission.createdAt, request.Server.Now))
                throw new ApiException(TimeoutMission);
            var row = Missions.FindRow("MissionDailyData", "code", missionID);
            if (mission.isTakeReward || !Missions.IsCleared(mission, (int)row["value"]))
                throw new ApiException(NotClaimableMission);
            mission.isTakeReward = true;
            return new[] { Rewards.Give(account, (int)row["iconType"], (int)row["icon"], (int)row["quantity"], "missionReward") };
        }

        /// <summary>
        /// The account's subscriptions that have not expired.
        /// </summary>
        public static object getSubscribeStatus(Request request)
        {
            long now = GameServer.Ms(request.Server.Now);
            return request.Account.subscribes.Where(s => s.expireAt > now);
        }

        /// <summary>
        /// Gives today's subscriber reward of the type (Tables/SubscribeRewardData.json) once a
        /// day: -8021 without such a subscription or when taken today, -8022 when it expired.
        /// </summary>
        public static object affectDailySubscribeEffect(Request request)
        {
            var account = request.Account;
            int type = request.Param<int>("type");
            DateTime now = request.Server.Now;
            long today = LeagueCommand.Day(now);
            var subscribe = account.subscribes.FirstOrDefault(s => s.type == type);
            if (subscribe == null || subscribe.rewardDay >= today)
                throw new ApiException(InvalidSubscribe);
            if (subscribe.expireAt <= GameServer.Ms(now))
                throw new ApiException(ExpireSubscribe);
            subscribe.rewardDay = today;
            var row = Missions.FindRow("SubscribeRewardData", "type", type);
            return new[] { Rewards.Give(account, (int)row["iconType"], (int)row["icon"], (int)row["quantity"], "subscribeReward") };
        }
    }
}
