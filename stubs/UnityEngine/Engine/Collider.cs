// Stand-in for the Unity engine: colliders (the stand-in has no physics).
namespace UnityEngine
{
    /// <summary>
    /// A physics shape.
    /// </summary>
    public class Collider : Component
    {
    }

    /// <summary>
    /// A box-shaped collider.
    /// </summary>
    public sealed class BoxCollider : Collider
    {
    }
}
