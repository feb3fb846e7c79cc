namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The hidden bonus stage offered after a result.
    /// </summary>
    public static class HiddenGameControl
    {
        /// <summary>
        /// One hidden game.
        /// </summary>
        public class Data
        {
        }

        public static bool IsEnabled { get; private set; }

        /// <summary>
        /// The hidden game to play now; null when none.
        /// </summary>
        public static Data GetHiddenGame()
        {
            // The tables of this build hold no hidden game.
            return null;
        }
    }
}
