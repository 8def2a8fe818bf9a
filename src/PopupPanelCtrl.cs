/*
 * Simple image popup. ShowImage shows the panel without animation and then loads a sprite by path
 * into the bg image, and the close button closes the panel. If the sprite does not load, the panel
 * stays shown with its previous background.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupPanelCtrl : ProjBasePanelCtrl
{
    public Button btnClose;
    public Image itme;
    private Image bg;

    public override void Start()
    {
        btnClose = GetComponent<Button>(nameof(btnClose));
        btnClose.onClick.Add(OnClickCloseHander);

        itme = GetComponent<Image>("item");
        bg = GetComponent<Image>("bg");
    }

    public void ShowImage(string imgBg)
    {
        base.SetView(false);


        var currSp = Singleton<ResourceLoader>.Instance.GetOriginalAsset<Sprite>(imgBg);
        if (!currSp) return;

        bg.sprite = currSp;
    }

    private void OnClickCloseHander()
    {
        this.Close(false, false);
    }
}
