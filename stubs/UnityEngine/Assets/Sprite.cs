// Stand-in for the Unity engine: Sprite, an image; here only its name (its resource path).
namespace UnityEngine
{
    /// <summary>
    /// An image asset, named after its resource path.
    /// </summary>
    public sealed class Sprite : Object
    {
    }
}
