namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Kind of reward icon. NORMAL, CARD and CARD_PACK keep the numbers of
    /// DailyMissionObject.ICON_TYPE, which is cast from the same value.
    /// </summary>
    public enum IconType
    {
        NORMAL = 0,
        CARD = 1,
        CARD_PACK = 2,
        GIFT_BOX = 3,
        BIRTH_DAY = 4
    }
}
