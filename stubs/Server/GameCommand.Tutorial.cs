// Stand-in game server: the Game command of the tutorial's steps.
using System.Collections.Generic;

namespace Server
{
    public static partial class GameCommand
    {
        // The game's TutorialStep numbers that give a normal card pack, and its ItemCategory.
        const int OneNormalCardPackStep = 3;
        const int TenNormalCardsStep = 6;
        const int CardPackNormal = 3;

        /// <summary>
        /// Records a tutorial step as done; answers what it gives: one normal card at step 3
        /// (ONE_BOA_NORMAL_CARD_PACK_1), ten at step 6 (CARD_NORMAL_PACK_10).
        /// </summary>
        public static object tutorialStepComplete(Request request)
        {
            var a = request.Account;
            short step = request.Param<short>("step");
            a.tutorialStep = step;
            var provided = new List<object>();
            if (step == OneNormalCardPackStep)
                provided.Add(Rewards.Give(a, 2, CardPackNormal, 1, "tutorial"));
            if (step == TenNormalCardsStep)
                provided.Add(Rewards.Give(a, 2, CardPackNormal, 10, "tutorial"));
            return provided;
        }
    }
}
