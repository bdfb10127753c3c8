// Stand-in for Unity's audio: a source "plays" a clip by printing its name.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool loop;
        public AudioClip clip;

        /// <summary>Prints `sound: CLIP`; a muted source is silent.</summary>
        public void Play()
        {
            if (volume > 0f && clip != null) Console.WriteLine("sound: " + clip.name);
        }
    }
}
