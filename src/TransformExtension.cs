using UnityEngine;

/// <summary>
/// Hiding and showing an object without deactivating it: a hidden object has scale zero, so it
/// and its children keep running but take no room and no taps.
/// </summary>
public static class TransformExtension
{
    public static void HideTransform(this Transform transform)
    {
        transform.localScale = Vector3.zero;
    }

    public static void ShowTransform(this Transform transform)
    {
        transform.localScale = Vector3.one;
    }
}
