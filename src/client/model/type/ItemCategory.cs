namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Kind of item the server provides or sells.
    /// </summary>
    public enum ItemCategory
    {
        DIAMOND,
        RHYTHM_POINT,
        HEADPHONE,
        CARD_PACK_NORMAL,
        CARD_PACK_PREMIUM,
        CARD_PACK_BEGINNER,
        CARD_PACK_SUPER,
        CARD_PACK_SPECIAL,
        CARD_INVENTORY_EXPAND,
        SUBSCRIBE,
        MUSIC_CLEAR,
        NICKNAME_CHANGER
    }
}
