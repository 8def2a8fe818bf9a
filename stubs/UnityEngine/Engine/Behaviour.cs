// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    /// <summary>
    /// A component with an enabled flag.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        /// <summary>
        /// Enabled, alive and on an object active in the hierarchy.
        /// </summary>
        public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObjectRef.activeInHierarchy;
    }
}
