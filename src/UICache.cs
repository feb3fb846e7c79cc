using UnityEngine;

/// <summary>
/// Holds the common components of one UI object (its sprite or widget and its legacy Animation)
/// and plays or swaps that animation.
/// </summary>
public class UICache : MonoBehaviour
{
    public UISprite sprite
    {
        get { return GetComponent<UISprite>(); }
    }

    public UIWidget widget
    {
        get { return GetComponent<UIWidget>(); }
    }

    /// <summary>
    /// True when the cache is set and its object still exists.
    /// </summary>
    public static bool IsValid(UICache cache)
    {
        return cache != null;
    }

    /// <summary>
    /// Makes the clip the object's current animation.
    /// </summary>
    public void ChangeAnimByClip(AnimationClip clip)
    {
        animation.clip = clip;
    }

    /// <summary>
    /// Shows (or hides) the object and plays (or stops) its animation.
    /// </summary>
    public void AnimationPlayAndShow(bool play, bool show)
    {
        gameObject.SetActive(show);
        if (play)
        {
            animation.ForcePlay(true);
        }
        else
        {
            animation.Stop();
        }
    }
}
