using System;

/// <summary>
/// Places the UI for the reference layout size.
/// </summary>
public static class NGUIPosition
{
    public static void Setup(float width, float height)
    {
        throw new NotImplementedException();
    }
}
