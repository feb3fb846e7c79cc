namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Card grade, cast from the number in a notice; the name is shown to players.
    /// Lowest grade first.
    /// </summary>
    public enum CardGrade
    {
        C,
        B,
        A,
        S
    }
}
