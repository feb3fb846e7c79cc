namespace com.quaretra.superstar.app.control.remote
{
    public static class Command
    {
        /// <summary>
        /// Kinds of user attribute change. A value is passed as the payload of the mark observer
        /// event.
        /// </summary>
        public enum TYPE
        {
            MARK,
        }
    }
}
