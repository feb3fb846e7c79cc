using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Game requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Server time in Unix milliseconds; needs no login, so it doubles as the status check.
        /// </summary>
        public static Client.NetworkHandler getServerTime(Action<Client.NetworkHandler, long> callback)
        {
            return Client.instance.send("Game/getServerTime", null, handle => callback(handle, handle.result<long>()));
        }

        /// <summary>
        /// Today's daily missions with their progress.
        /// </summary>
        public static Client.NetworkHandler getMissionStatus(Action<Client.NetworkHandler, MissionDaliyStatus[]> callback)
        {
            return Client.instance.send("Game/getMissionStatus", null, handle => callback(handle, handle.result<MissionDaliyStatus[]>()));
        }

        /// <summary>
        /// Claims the reward of a cleared daily mission.
        /// </summary>
        public static Client.NetworkHandler getMissionReward(Action<Client.NetworkHandler, List<RecentProvide>> callback, short missionID)
        {
            return Client.instance.send("Game/getMissionReward", new { missionID }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }

        /// <summary>
        /// The player's active subscriptions.
        /// </summary>
        public static Client.NetworkHandler getSubscribeStatus(Action<Client.NetworkHandler, List<SubscribeStatus>> callback)
        {
            return Client.instance.send("Game/getSubscribeStatus", null, handle => callback(handle, handle.result<List<SubscribeStatus>>()));
        }

        /// <summary>
        /// Takes today's daily reward of a subscription.
        /// </summary>
        public static Client.NetworkHandler affectDailySubscribeEffect(Action<Client.NetworkHandler, List<RecentProvide>> callback, SubscribeType type)
        {
            return Client.instance.send("Game/affectDailySubscribeEffect", new { type }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }

        /// <summary>
        /// Marks a tutorial step done; response.result holds the provided items as a JSON array.
        /// </summary>
        public static Client.NetworkHandler tutorialStepComplete(Action<Client.NetworkHandler> callback, short step)
        {
            return Client.instance.send("Game/tutorialStepComplete", new { step }, callback);
        }

        /// <summary>
        /// Sends a cleared stage: the total score, the stars, the experience and the rhythm points
        /// earned, and the object id of the play's leader card (0 for none); answers the rewards
        /// given.
        /// </summary>
        public static Client.NetworkHandler completeStage(Action<Client.NetworkHandler, List<RecentProvide>> callback, short musicCode, Difficult difficult, int score, int starCount, int exp, int gameMoney, long leaderCardObjectID)
        {
            return Client.instance.send("Game/completeStage", new { musicCode, difficult, score, starCount, exp, gameMoney, leaderCardObjectID }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }

        /// <summary>
        /// Checks the in-app purchase of a stage force clear.
        /// </summary>
        public static Client.NetworkHandler stageForceClear(Action<Client.NetworkHandler, PurchaseStatus, List<RecentProvide>> callback, long purchaseObjectID, string orderID, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Game/stageForceClear", new { purchaseObjectID, orderID, clientVersion, channelID, channel }, handle => Store.answerCheck(handle, callback));
        }

        /// <summary>
        /// Unlocks a stage for diamonds.
        /// </summary>
        public static Client.NetworkHandler stageForceUnlock(Action<Client.NetworkHandler> callback, string clientVersion, string channelID, int channel, short musicCode)
        {
            return Client.instance.send("Game/stageForceUnlock", new { clientVersion, channelID, channel, musicCode }, callback);
        }
    }
}
