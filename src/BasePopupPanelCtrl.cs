/*
 * Drives a popup panel. On Start it reads the tip text and an optional clue object name from
 * panelData, then wires the close button either to an immediate close or to a fly-to-clue-button
 * animation that closes when it finishes. The first popup to start also creates one ads node that
 * all popups share. Every popup shares that node, its button and text, the last shown popup's name
 * and the set of revealed names, so SetView moves the node under the panel being shown and
 * MarkClueShown acts on that same panel.
 */
using DG.Tweening;
using Main;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasePopupPanelCtrl : ProjBasePanelCtrl
{
    /// <summary>
    /// 广告提示
    /// </summary>
    [Header("观看广告后的提示信息")]
    public string tipInfo;

    /// <summary>
    /// 收藏过的弹窗
    /// </summary>
    private static HashSet<string> collectedPopups = new HashSet<string>();

    /// <summary>
    /// Empty means the close button closes at once. Otherwise it names the child that flies to
    /// btn_clue before the panel closes.
    /// </summary>
    private string clueObjectName = "";

    /// <summary>
    /// The one node shared by every popup. It is created in InitHideNodeView and re-parented under
    /// whichever popup last showed a tip.
    /// </summary>
    private static GameObject popAdsObject;
    private static Button btnAds;
    private static Text txtClue;
    /// <summary>
    /// 用于获取提示信息
    /// </summary>
    private static string currentName;

    public Button btnClose;

    public override void Start()
    {
        // 从配置中读取提示信息
        if (panelData != null)
        {
            // Trimming makes a whitespace-only tip count as empty, so that panel takes no ads
            // node.
            tipInfo = panelData.TipInfo.Trim();
            clueObjectName = panelData.AnimObject;
        }

        // 默认的关闭操作
        btnClose = GetComponent<Button>("btnClose");

        // The close handler is chosen once here, so changing clueObjectName after Start does not
        // rewire it.
        if (!string.IsNullOrEmpty(clueObjectName))
        {
            // 线索飞到线索按钮后再关闭
            btnClose.onClick.Add(OnClickExtraClose);
        }
        else
        {
            btnClose.onClick.Add(OnClickCloseHander);
        }

        // 从本地数据提示信息
        if (!popAdsObject)
        {
            // Later popups reuse the static references. If the clone fails, popAdsObject stays
            // null and the next popup's Start tries again.
            InitHideNodeView();
        }
    }

    /// <summary>
    /// Static, so it can be called without a panel reference. It flips the popup named by
    /// currentName, so some popup with a tip must have been shown first, since that is where
    /// btnAds, txtClue and currentName are set.
    /// </summary>
    public static void MarkClueShown()
    {
        btnAds.gameObject.SetActive(false);
        txtClue.gameObject.SetActive(true);

        collectedPopups.Add(currentName);
    }

    public override void SetView(bool isAni = true)
    {
        // Runs before base.SetView, so the shared node is already placed and toggled for this
        // panel when the base view logic runs.
        ReloadHideNodeInfo();
        base.SetView(isAni);
        Singleton<AudioManager>.Instance.Play(GlobalVars.Path_Audio_Popup);
    }

    /// <summary>
    /// 重写本地信息
    /// </summary>
    private void ReloadHideNodeInfo()
    {
        if (string.IsNullOrEmpty(tipInfo)) return;

        // With worldPositionStays false, the node keeps the local zero position and unit scale set
        // at creation, so it sits at the panel's origin.
        popAdsObject.transform.SetParent(transform, false);
        txtClue.text = tipInfo;
        currentName = gameObject.name;

        // Example: if MarkClueShown ran while Item131 was current, reopening Item131 shows the
        // clue text instead of the ad button, while other popups still show the button.
        if (collectedPopups.Contains(gameObject.name))
        {
            btnAds.gameObject.SetActive(false);
            txtClue.gameObject.SetActive(true);
        }
        else
        {
            btnAds.gameObject.SetActive(true);
            txtClue.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 首次进来时创造AD
    /// </summary>
    private void InitHideNodeView()
    {
        popAdsObject = Singleton<ResourceLoader>.Instance.GetClonePrefab("Prefabs/UI/ads");
        if (!popAdsObject) return;

        popAdsObject.transform.localPosition = Vector3.zero;
        popAdsObject.transform.localScale = Vector3.one;
        btnAds = popAdsObject.GetComponent<Button>("btnAds");
        // The lambda captures no panel, so the button keeps working after it moves to another
        // popup.
        btnAds.onClick.Add(() => { RewardAdsMgr.Instance.ShowRewardAd(); });

        txtClue = popAdsObject.GetComponent<Text>("txtClue");
    }

    private void OnClickCloseHander()
    {
        Singleton<AudioManager>.Instance.Play(GlobalVars.Path_Audio_Close);
        Close(false, false);
    }

    private void OnClickExtraClose()
    {
        Singleton<AudioManager>.Instance.Play(GlobalVars.Path_Audio_Close);

        // 获取线索项
        Transform currClue = GetComponent<Transform>(clueObjectName);

        // 获取线索按钮位置
        Transform clueButton = Singleton<PanelManager>.Instance
                .GetPanelOf<MiscCtrl>(PanelLayer.Message)
                .GetComponent<Transform>("btn_clue");

        float animationTime = 1f;

        // The scale and move tweens share one duration, so the clue shrinks to nothing just as it
        // reaches the button, and the panel closes only when the move completes.
        currClue.DOScale(0, animationTime);
        currClue.DOMove(clueButton.position, animationTime).onComplete = () =>
        {
            Close(false, false);
        };
    }
}
