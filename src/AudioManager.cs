using UnityEngine;

/// <summary>
/// Plays the game's sounds from Resources.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    private const string SePath = "Audio/Se/";

    private AudioSource source;

    /// <summary>
    /// Plays the clip at path.
    /// </summary>
    public void Play(string path)
    {
        PlayClip(path, null);
    }

    /// <summary>
    /// Plays the sound effect of that name on the source, or on its own; an empty name plays nothing.
    /// </summary>
    public void PlaySe(string name, AudioSource audioSource)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        PlayClip(SePath + name, audioSource);
    }

    private void PlayClip(string path, AudioSource audioSource)
    {
        AudioClip clip = ResourceLoader.Instance.GetOriginalAsset<AudioClip>(path);
        if (!clip)
        {
            return;
        }
        if (!audioSource)
        {
            if (!source)
            {
                source = new GameObject("AudioManager").AddComponent<AudioSource>();
            }
            audioSource = source;
        }
        audioSource.PlayOneShot(clip);
    }
}
