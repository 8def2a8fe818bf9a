/*
 * Turns a button response's target path into a panel and a child. "Panel.child" names a child of
 * another panel on the message layer, and a bare name means a child of the current panel.
 * ResolveTarget returns live objects and SplitPath returns the two names as strings. Both fall
 * back to the current panel and button when the path is empty after trimming.
 */
using System.Text.RegularExpressions;
using UnityEngine;
public class PanelUtils
{
    public static void ResolveTarget(ProjBasePanelCtrl curPanelCtrl, UnityEngine.UI.Button btn, string path, out ProjBasePanelCtrl targetPanelCtrl, out Transform target)
    {
        path = path.Trim();
        targetPanelCtrl = curPanelCtrl;
        target = null;
        if (btn)
        {
            target = btn.transform;
        }
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        if (!path.Contains("."))
        {
            target = targetPanelCtrl.FindCached<Transform>(path);
        }
        else
        {
            // Only the first two dot-separated parts are used, so "A.B.C" resolves to child "B" of
            // panel "A".
            var paths = path.Split('.');
            targetPanelCtrl = Singleton<PanelManager>.Instance.GetPanel(paths[0], PanelLayer.Message);
            target = targetPanelCtrl.FindCached<Transform>(paths[1]);
        }
    }

    public static string StripSpaces(string str)
    {
        // Removes parentheses and every whitespace character, so " (a b) " becomes "ab".
        return Regex.Replace(str.Replace("(", "").Replace(")", "").Trim(), @"\s", "");
    }

    public static void SplitPath(string curPanelPath, string curBtnPath, string path, out string panelPath, out string btnPath)
    {
        path = path.Trim();
        panelPath = curPanelPath;
        btnPath = curBtnPath;
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        if (!path.Contains("."))
        {
            btnPath = path;
        }
        else
        {
            var paths = path.Split('.');
            panelPath = paths[0];
            btnPath = paths[1];
        }
    }

    public static string[] GetPrimaryItems()
    {
        ItemCOData data;
        Singleton<ConfigRepository>.Instance.TryGetItem(Singleton<ItemUsageManager>.Instance.CurrentItemId, out data);
        return data.RelatedObjects;
    }

    public static string[] GetSecondaryItems()
    {
        ItemCOData data;
        Singleton<ConfigRepository>.Instance.TryGetItem(Singleton<ItemUsageManager>.Instance.LastItemId, out data);
        return data.RelatedObjects;
    }

    public static string JoinWithUnderscore(string panelName, string btnName)
    {
        // Builds keys such as "Room_Door" from "Room" and "Door"; ResponseCOData.ButtonItems uses
        // this as its storage key.
        return panelName + "_" + btnName;
    }

    public static string JoinWithDot(string panelPath, string btnPath)
    {
        return panelPath + "." + btnPath;
    }
}
