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
            UPDATE_PROFILE_ALL = (int)Define.VIEW_EVENT.User,
            UPDATE_DIAMONDS = (int)Define.VIEW_EVENT.Diamond,
            UPDATE_RHYTHM_POINTS = (int)Define.VIEW_EVENT.RhythmPoint,
            UPDATE_HEADPHONE = (int)Define.VIEW_EVENT.Headphone,
            UPDATE_HEADPHONE_TIME = (int)Define.VIEW_EVENT.HeadphoneTime,
            UPDATE_EXP = (int)Define.VIEW_EVENT.Exp,
            UPDATE_LEVEL = (int)Define.VIEW_EVENT.Level,
            UPDATE_NICKNAME = (int)Define.VIEW_EVENT.Nickname,
            UPDATE_PROFILE_IMAGE = (int)Define.VIEW_EVENT.ProfileImage,
            UPDATE_MARK = (int)Define.VIEW_EVENT.Mark,
            UPDATE_EMBLEM = (int)Define.VIEW_EVENT.Emblem,
            UPDATE_LEAGUE = (int)Define.VIEW_EVENT.League,
            UPDATE_NOTIFICATION = (int)Define.VIEW_EVENT.Notification,
        }
    }
}
