namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A card as the server sends it inside RecentProvide.context.
    /// </summary>
    public class Card
    {
    }
}
