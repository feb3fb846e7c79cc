namespace com.quaretra.superstar.app.control.based
{
    /// <summary>
    /// BroadcastTunnel ids. They are distinct from each other and from SceneControl.SCREEN_LOCK
    /// (7775).
    /// </summary>
    public static class BroadcastEvent
    {
        public const int SCREEN_LOCKED_POPUP = 1;
        public const int SCREEN_LOCKED_FADE = 2;
        public const int SCREEN_LOCKED_LOADING_INDICATOR = 3;
        public const int SCREEN_LOCKED_WAIT = 4;
        public const int SCREEN_LOCKED_SCENE_CONTROL = 5;
        public const int SCENE_HIDE = 6;
        public const int SCENE_SHOW = 7;
    }
}
