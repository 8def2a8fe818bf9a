// Stand-in for the Unity engine: UnityEngine.UI.Button.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A clickable control; the host clicks it through PlayerLoop.Click.
    /// </summary>
    public class Button : Selectable
    {
        /// <summary>
        /// The event a click raises.
        /// </summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }
    }
}
