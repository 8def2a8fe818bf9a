// Stand-in for the Unity engine: AudioClip, a sound; here only its name (its resource path).
namespace UnityEngine
{
    /// <summary>
    /// A sound asset, named after its resource path.
    /// </summary>
    public sealed class AudioClip : Object
    {
    }
}
