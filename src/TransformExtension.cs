using System;
using UnityEngine;

/// <summary>
/// Hiding and showing an object without deactivating it.
/// </summary>
public static class TransformExtension
{
    public static void HideTransform(this Transform transform)
    {
        throw new NotImplementedException();
    }

    public static void ShowTransform(this Transform transform)
    {
        throw new NotImplementedException();
    }
}
