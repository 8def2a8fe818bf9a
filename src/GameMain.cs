using UnityEngine;

namespace Main
{
    /// <summary>
    /// The start: loads every panel that PanelCO lists, then shows the title.
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        private void Start()
        {
            foreach (string panelName in ConfigRepository.Instance.GetPanels().Keys)
            {
                PanelManager.Instance.GetPanel(panelName);
            }
            PanelManager.Instance.GetPanelOf<EnterPanelCtrl>().SetView(true);
        }
    }
}
