// Stand-in for the Unity engine: UnityEngine.UI.Selectable, the base of UI controls.
namespace UnityEngine.UI
{
    /// <summary>
    /// A control that the player can use while it is interactable.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>
        /// The Image on the same object.
        /// </summary>
        public Image image => GetComponent<Image>();

        /// <summary>
        /// Interactable, and no CanvasGroup above forbids it.
        /// </summary>
        public bool IsInteractable()
        {
            for (Transform t = transform; m_Interactable && t is not null; t = t.parentTransform)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group && !group.interactable)
                {
                    return false;
                }
            }
            return m_Interactable;
        }
    }
}
