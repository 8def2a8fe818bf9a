// Stand-in for the Unity engine: AnimationClip, an animation that lasts a while.
namespace UnityEngine
{
    /// <summary>
    /// An animation: a name and a length in seconds.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        /// <summary>
        /// How long the clip plays, in seconds.
        /// </summary>
        public float length { get; internal set; }
    }
}
