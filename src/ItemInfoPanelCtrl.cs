/*
 * Fills the item info view from an item's config row and shows it, passing false for isAni.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an item's name, description and icon.
/// </summary>
public class ItemInfoPanelCtrl : ProjBasePanelCtrl
{
    public override void Start()
    {
        GetComponent<Button>("btnClose").onClick.Add(() => Close(false, false));
    }

    public void ShowInfoByItemName(string id)
    {
        // An unknown id returns before anything is filled or shown.
        if (!ConfigRepository.Instance.TryGetItem(id, out ItemCOData item))
        {
            return;
        }
        FindCached<Text>("txtName").text = item.Name;
        FindCached<Text>("txtDesc").text = item.Description;
        FindCached<Image>("imgIcon").sprite = ResourceLoader.Instance.GetOriginalAsset<Sprite>(item.Icon);
        SetView(false);
    }
}
