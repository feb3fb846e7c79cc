/// <summary>
/// Places the UI for the reference layout size.
/// </summary>
public static class NGUIPosition
{
    /// <summary>
    /// The reference layout size that UI positions are given in.
    /// </summary>
    public static float Width { get; private set; }
    public static float Height { get; private set; }

    public static void Setup(float width, float height)
    {
        Width = width;
        Height = height;
    }
}
