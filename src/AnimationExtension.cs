using UnityEngine;

/// <summary>
/// Playing a legacy Animation again from the start even while it plays.
/// </summary>
public static class AnimationExtension
{
    /// <summary>
    /// rewind starts the clip again from its beginning; otherwise it goes on where it is.
    /// </summary>
    public static void ForcePlay(this Animation animation, bool rewind)
    {
        if (rewind)
        {
            // Stop rewinds a legacy Animation.
            animation.Stop();
        }
        animation.Play();
    }

    /// <summary>
    /// Plays the current clip from the given time in seconds: from the start when the time is 0 or
    /// less, else on from where it is.
    /// </summary>
    public static void ForcePlay(this Animation animation, float time)
    {
        ForcePlay(animation, time <= 0f);
    }
}
