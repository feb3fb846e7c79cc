using System;
using UnityEngine;

/// <summary>
/// A gauge drawn as frames of a sprite: Value (0 to 1) picks the frame.
/// </summary>
public class UIFrameAnimationGauge : MonoBehaviour
{
    public UISprite Sprite;

    public float Value
    {
        set { throw new NotImplementedException(); }
    }
}
