using System;
using UnityEngine;

/// <summary>
/// Colours a group of sprites together.
/// </summary>
public class UISpriteColorGroup : MonoBehaviour
{
    public Color Color
    {
        set { throw new NotImplementedException(); }
    }
}
