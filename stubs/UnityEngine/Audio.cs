// Stand-in for Unity's AudioClip and AudioSource. There is no sound device: a source records what
// it plays, in order, and the host prints that.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Every sound played, in order, with the source that played it.</summary>
        public static readonly List<(AudioSource source, AudioClip clip)> played = new List<(AudioSource, AudioClip)>();

        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;

        // The clips are blank and have no length, so only a looping source goes on playing.
        public bool isPlaying => playing && loop;

        public void Play()
        {
            playing = true;
            played.Add((this, clip));
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip) => played.Add((this, clip));
    }
}
