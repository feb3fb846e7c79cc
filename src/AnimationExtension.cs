using System;
using UnityEngine;

/// <summary>
/// Playing a legacy Animation again from the start even while it plays.
/// </summary>
public static class AnimationExtension
{
    public static void ForcePlay(this Animation animation, bool rewind)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Plays the current clip from the given time in seconds.
    /// </summary>
    public static void ForcePlay(this Animation animation, float time)
    {
        throw new NotImplementedException();
    }
}
