// Stand-in for the Unity engine: Renderer and its kinds (mesh, skinned mesh, sprite).
namespace UnityEngine
{
    /// <summary>
    /// Draws an object with a material of its own, made on first use.
    /// </summary>
    public class Renderer : Component
    {
        private Material ownMaterial;

        public Material material
        {
            get => ownMaterial ?? (ownMaterial = new Material());
            set => ownMaterial = value;
        }
    }

    /// <summary>
    /// Draws a mesh.
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Draws a skinned mesh.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Draws a sprite.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
    }
}
