// Stand-in game server: the Game commands that buy a stage: the check of a force clear bought in
// the store, and the unlock of a locked song with diamonds.
namespace Server
{
    public static partial class GameCommand
    {
        // Not a locked song of the table, or unlocked already.
        const int NotLocked = -6007;

        /// <summary>
        /// The check of a force clear, as the Store checks settle their purchases.
        /// </summary>
        public static object stageForceClear(Request request)
        {
            return StoreCommand.Check(request, StoreCommand.MusicClear);
        }

        /// <summary>
        /// Unlocks a song of a locked type (not FREE) for its unlockPrice in diamonds.
        /// </summary>
        public static object stageForceUnlock(Request request)
        {
            var a = request.Account;
            short code = request.Param<short>("musicCode");
            var row = Missions.FindRow("MusicControl.Data", "code", code);
            if (row == null || !a.IsLocked(row))
                throw new ApiException(NotLocked);
            StoreCommand.Pay(a, true, (int)row["unlockPrice"]);
            a.unlockedMusics.Add(code);
            return null;
        }
    }
}
