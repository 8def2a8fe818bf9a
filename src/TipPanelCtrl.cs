using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short text, and closes itself after a while.
/// </summary>
public class TipPanelCtrl : ProjBasePanelCtrl
{
    [Header("提示显示的秒数")]
    public float showSeconds = 2;

    private float closeTime;

    /// <summary>
    /// Shows the text in txtTip; an empty text shows nothing.
    /// </summary>
    public void ShowTip(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        FindCached<Text>("txtTip").text = text;
        SetView(false);
        closeTime = Time.time + showSeconds;
    }

    private void Update()
    {
        if (IsOpen && Time.time >= closeTime)
        {
            Close(false, false);
        }
    }
}
