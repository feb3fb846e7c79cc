namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Play difficulty; the values 0 to 2 are used as array indexes and sent as numbers.
    /// </summary>
    public enum Difficult
    {
        EASY = 0,
        NORMAL = 1,
        HARD = 2
    }
}
