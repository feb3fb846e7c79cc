using UnityEngine;

/// <summary>
/// A gauge drawn as frames of a sprite: Value (0 to 1) picks the frame, named FramePrefix and
/// the frame number.
/// </summary>
public class UIFrameAnimationGauge : MonoBehaviour
{
    public UISprite Sprite;
    public string FramePrefix = "gauge_";
    public int FrameCount = 10;

    public float Value
    {
        set { Sprite.spriteName = FramePrefix + Mathf.RoundToInt(Mathf.Clamp01(value) * (FrameCount - 1)); }
    }
}
