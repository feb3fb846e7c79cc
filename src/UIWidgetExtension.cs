using System;
using UnityEngine;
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
        SetTexture(widget, path, false, false, null);
    }

    public static void SetTexture(this UITexture widget, TexturePath path, bool makePixelPerfect)
    {
        SetTexture(widget, path, makePixelPerfect, false, null);
    }

    /// <summary>
    /// onLoaded runs once the texture is shown.
    /// </summary>
    public static void SetTexture(this UITexture widget, TexturePath path, bool makePixelPerfect, bool disableWhileLoading, Action onLoaded)
    {
        widget.mainTexture = path.Fallback;
        WWWFile.DownloadPath download = path;
        if (download == null)
        {
            if (onLoaded != null)
            {
                onLoaded();
            }
            return;
        }

        widget.enabled = !disableWhileLoading;
        WWWFile.LoadFrom_DownloadPath(WWWFile.TYPE.NORMAL, download, WWWFile.ORDER.FALLLOW, ret =>
        {
            // The widget may have gone with its view meanwhile.
            if (!widget)
            {
                return;
            }
            if (ret.Value.IsSucceed)
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(ret.Value.Bytes);
                widget.mainTexture = texture;
                if (makePixelPerfect)
                {
                    widget.MakePixelPerfect();
                }
            }
            widget.enabled = true;
            if (onLoaded != null)
            {
                onLoaded();
            }
        });
    }
}
