namespace com.quaretra.superstar.app.control.based
{
    public static class ObserverClass
    {
        /// <summary>
        /// Observer ids of the top bar. The numbers are those of Define.VIEW_EVENT, which the
        /// notifying code sends as plain ints.
        /// </summary>
        public enum Event
        {
            UPDATE_PROFILE_ALL = 201,
            UPDATE_DIAMONDS = 202,
            UPDATE_RHYTHM_POINTS = 203,
            UPDATE_HEADPHONE = 205,
            UPDATE_HEADPHONE_TIME = 206,
            UPDATE_EXP = 208,
            UPDATE_LEVEL = 209,
            UPDATE_NICKNAME = 212,
            UPDATE_PROFILE_IMAGE = 213,
            UPDATE_MARK = 215,
            UPDATE_EMBLEM = 218,
            UPDATE_LEAGUE = 219,
            UPDATE_NOTIFICATION = 701,
        }
    }
}
