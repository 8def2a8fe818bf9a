// Stand-in for the Unity engine: AudioSource; playing a clip prints its name.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plays clips: each sound played is written on the console as "♪ clip name".
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip)
            {
                Sound(clip);
            }
            else
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
            }
        }

        private void Sound(AudioClip c)
        {
            if (isActiveAndEnabled)
            {
                Console.Out.WriteLine("♪ " + c.name);
            }
            else
            {
                Debug.LogWarning("Can not play a disabled audio source");
            }
        }
    }
}
