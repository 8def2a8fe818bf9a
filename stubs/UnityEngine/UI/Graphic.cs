// Stand-in for the Unity engine: UnityEngine.UI.Graphic, the base of drawn UI elements.
namespace UnityEngine.UI
{
    /// <summary>
    /// A drawn UI element: its colour, and whether it catches clicks.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }
    }
}
