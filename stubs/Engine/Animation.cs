// Stand-in for UnityEngine's legacy Animation and AnimationClip: every clip has length 0, so a play ends at once.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class Animation : Behaviour
    {
        // The default clip.
        public AnimationClip clip { get; set; }

        // Clips are empty, so nothing is ever left playing.
        public bool isPlaying
        {
            get { return false; }
        }

        // Plays the default clip, which ends at once.
        public bool Play()
        {
            return true;
        }

        // Plays the named clip, which ends at once.
        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }

        // Nothing is drawn, so there is no pose to sample.
        public void Sample()
        {
        }
    }
}
