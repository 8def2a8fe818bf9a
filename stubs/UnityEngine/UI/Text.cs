// Stand-in for the Unity engine: UnityEngine.UI.Text, a UI label.
namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a text.
    /// </summary>
    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
