// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): audio sources, clips and mixer groups.
// Written from the calls in src/. No sound is made: what would play is remembered so it can be read back.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized]
        private List<AudioClip> _oneShots;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        // True from Play until Stop; one-shots leave it alone.
        public bool isPlaying { get; private set; }

        // Stand-in only: the clips given to PlayOneShot, oldest first.
        public List<AudioClip> OneShots
        {
            get { return _oneShots ?? (_oneShots = new List<AudioClip>()); }
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            OneShots.Add(clip);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
