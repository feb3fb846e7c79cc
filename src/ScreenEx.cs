using System;

/// <summary>
/// Screen measures in terms of the UI layout.
/// </summary>
public static class ScreenEx
{
    /// <summary>
    /// Screen pixels per UI unit.
    /// </summary>
    public static float ratio
    {
        get { throw new NotImplementedException(); }
    }
}
