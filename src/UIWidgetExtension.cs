using System;
using com.quaretra.superstar.app.view;

/// <summary>
/// Showing downloaded textures on NGUI widgets.
/// </summary>
public static class UIWidgetExtension
{
    /// <summary>
    /// Shows the texture of path: its fallback at once, the downloaded file once it is loaded.
    /// </summary>
    public static void SetTexture(this UITexture widget, TexturePath path)
    {
        throw new NotImplementedException();
    }

    public static void SetTexture(this UITexture widget, TexturePath path, bool makePixelPerfect)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// onLoaded runs once the texture is shown.
    /// </summary>
    public static void SetTexture(this UITexture widget, TexturePath path, bool makePixelPerfect, bool disableWhileLoading, Action onLoaded)
    {
        throw new NotImplementedException();
    }
}
