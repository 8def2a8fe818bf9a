// Stand-in for the Unity engine: CanvasGroup, the alpha and interactivity of a UI subtree.
namespace UnityEngine
{
    /// <summary>
    /// Fades a UI subtree (alpha 0 hides it from the screen) and can make its controls unusable.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;
        [SerializeField]
        private bool m_Interactable = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }
}
