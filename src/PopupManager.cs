/*
 * Tracks popup objects in a list. Create constructs a popup with new() and records it, while Close
 * and CloseAll call CloseView and drop popups from the list. PopupBase loads its prefab into the
 * Normal layer through PanelManager and routes its close button back to PopupManager.Close, which
 * destroys the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理所有弹窗的创建与关闭
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
    private List<PopupBase> popups = new List<PopupBase>();

    public T Create<T>() where T : PopupBase, new()
    {
        // Nothing is loaded here. panelObject stays null until the subclass calls Load.
        T popup = new T();
        popups.Add(popup);
        return popup;
    }

    public void Close(PopupBase popup)
    {
        popup.CloseView();
        popups.Remove(popup);
    }

    public void CloseAll()
    {
        // The list is enumerated, so a CloseView override must not call PopupManager.Close.
        // Removing during the foreach throws InvalidOperationException.
        foreach (PopupBase popup in popups)
        {
            popup.CloseView();
        }

        popups.Clear();
    }
}

/// <summary>
/// 弹窗基类
/// </summary>
public class PopupBase
{
    protected GameObject panelObject;

    protected void Load(string path)
    {
        panelObject = PanelManager.Instance.LoadPanel(path, PanelLayer.Normal);
        Button btnClose = panelObject.GetComponent<Button>("btnClose");
        if (btnClose)
        {
            btnClose.onClick.AddListener(OnCloseClicked);
        }
    }

    public virtual void CloseView()
    {
        // Destroy takes effect at the end of the frame.
        PanelManager.Instance.DestroyView(panelObject);
    }

    protected virtual void OnCloseClicked()
    {
        PopupManager.Instance.Close(this);
    }
}
