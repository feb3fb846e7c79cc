namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Event shown on an attendance day. NONE is 0, the value of a day with no event.
    /// </summary>
    public enum AttendanceEventType
    {
        NONE = 0,
        DOUBLE,
        DOUBLE_FOR_SUBSCRIBE,
        SURPRISE
    }
}
