/*
 * Wires the btn_clue button to show the clue panel by calling SetView(false) on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiscCtrl : ProjBasePanelCtrl
{
    public Button btn_clue;
    public override void Start()
    {
        btn_clue = GetComponent<Button>("btn_clue");
        btn_clue.onClick.Add(delegate() { Singleton<PanelManager>.Instance.GetPanelOf<CluePanelCtrl>(PanelLayer.Message).SetView(false); });
    }
}
