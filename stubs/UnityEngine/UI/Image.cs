// Stand-in for the Unity engine: UnityEngine.UI.Image, a UI picture.
namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a sprite, possibly only partly filled.
    /// </summary>
    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        /// <summary>
        /// How much of the image shows, from 0 to 1.
        /// </summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }
}
