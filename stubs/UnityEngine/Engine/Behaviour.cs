// Stand-in for the Unity engine: Behaviour, a component that runs while its object is active.
namespace UnityEngine
{
    /// <summary>
    /// A component that counts as enabled while it lives on an object active in the hierarchy.
    /// </summary>
    public class Behaviour : Component
    {
        /// <summary>
        /// Alive and on an object active in the hierarchy.
        /// </summary>
        public bool isActiveAndEnabled => !destroyed && gameObjectRef.activeInHierarchy;
    }
}
