using UnityEngine;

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
        get { return Screen.height / NGUIPosition.Height; }
    }
}
