/*
 * Navigation bar offering previous, next and parent buttons for the panel passed to ShowFor.
 * ShowFor hides every child of the bar and turns back on only the buttons whose link on that panel
 * is set. Each click plays the nav sound, closes the current panel and then shows the linked one.
 * Close and the interactivity overrides act on the buttons rather than closing the bar.
 */
using Main;
using UnityEngine.UI;

// 导航菜单
public class NavPanelCtrl : ProjBasePanelCtrl
{
    public Button btnGotoPre;
    public Button btnGotoNext;
    public Button btnGotoParent;

    /// <summary>
    /// 当前的面板
    /// </summary>
    public ProjBasePanelCtrl _currPanel;

    public override void Start()
    {
        btnGotoPre = GetComponent<Button>("btnGotoPre");
        btnGotoPre.onClick.Add(OnClickGotoPreHanlder);

        btnGotoNext = GetComponent<Button>("btnGotoNext");
        btnGotoNext.onClick.Add(OnClickGotoNextHanlder);

        btnGotoParent = GetComponent<Button>("btnGotoParent");
        btnGotoParent.onClick.Add(OnClickGotoParentHanlder);
    }

    public void ShowFor(ProjBasePanelCtrl currPanel)
    {
        this._currPanel = currPanel;
        // Hiding first makes sure buttons from the previous panel do not stay visible when the new
        // panel lacks that link.
        UiUtil.HideChilds(gameObject);
        if (_currPanel.Pre)
        {
            btnGotoPre.gameObject.SetActive(true);
        }
        if (_currPanel.Next)
        {
            btnGotoNext.gameObject.SetActive(true);
        }
        if (_currPanel.Parent)
        {
            btnGotoParent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only hides the buttons, and both flags are ignored.
    /// </summary>
    public override void Close(bool isClose = true, bool isDestroy = false)
    {
        UiUtil.HideChilds(gameObject);
    }

    public override void SetUnInteractive()
    {
        btnGotoPre.interactable = false;
        btnGotoNext.interactable = false;
        btnGotoParent.interactable = false;
    }

    public override void SetInteractive()
    {
        btnGotoPre.interactable = true;
        btnGotoNext.interactable = true;
        btnGotoParent.interactable = true;
    }

    private void OnClickGotoPreHanlder()
    {
        Singleton<AudioManager>.Instance.Play(GlobalVars.Path_Audio_Se_Nav);
        // The current panel closes before the target is shown.
        _currPanel.Close(true, false);

        _currPanel.Pre.SetView(true);
    }
    private void OnClickGotoNextHanlder()
    {
        Singleton<AudioManager>.Instance.Play(GlobalVars.Path_Audio_Se_Nav);
        _currPanel.Close(true, false);

        _currPanel.Next.SetView(true);
    }

    private void OnClickGotoParentHanlder()
    {
        Singleton<AudioManager>.Instance.Play(GlobalVars.Path_Audio_Se_Nav);
        _currPanel.Close(true, false);

        _currPanel.Parent.SetView(true);
    }
}
