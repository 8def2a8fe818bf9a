// Stand-in for the Unity engine: UnityEngine.Audio's mixer asset.
namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer asset (the game only names the namespace).
    /// </summary>
    public class AudioMixer : Object
    {
    }
}
