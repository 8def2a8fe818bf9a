/*
 * Gives items to the player and spends them on buttons. ApplyItemEffect resolves an item id, shows
 * the item in the item or clue panel by type and records it in GameData2. UseItem checks the item
 * selected in the item panel against a response's needed list. It stores that item's value as a
 * count under the panel-and-button key, which SimplePuzzleHandler compares, and tracks uses per
 * button.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemUsageManager : Singleton<ItemUsageManager> {
    public string CurrentItemId {
        get {
            return GameData2.GetLuiValue();
        }
    }

    public string LastItemId {
        get {
            // Takes the last entry, so the list must hold at least one item.
            var keys = GameData2.GetItems();
            return keys[keys.Count - 1];
        }
    }



    public void ApplyItem(string rawItemId, int value) {
        this.ApplyItemEffect("", rawItemId, value);
    }

    public void ApplyItemEffect(string itemId, string rawItemId, int value) {
        if (!string.IsNullOrEmpty(rawItemId)) {
            itemId = PanelUtils.StripSpaces(rawItemId);
        }
        // The id "$bv" is not looked up directly; it is replaced by the passed value written as a
        // decimal number.
        if (itemId == "$bv") {
            itemId = this.ValueToItemId(value);
        }
        ItemCOData itemCOData;
        // Unknown ids return here, so nothing is shown or added.
        if (!Singleton<ConfigRepository>.Instance.TryGetItem(itemId, out itemCOData)) {
            return;
        }
        int itemType = itemCOData.ItemType;
        if (itemType == ItemConfigType.Usable.GetHashCode()) {
            Singleton<PanelManager>.Instance.GetPanelOf<ItemPanelCtrl>(PanelLayer.Message).ShowItem(itemCOData, false);
        }
        else if (itemType == ItemConfigType.Clue.GetHashCode()) {
            Singleton<PanelManager>.Instance.GetPanelOf<CluePanelCtrl>(PanelLayer.Message).ShowItem(itemCOData, false);
        }
        // Every item that was found is added, whether or not its type opened a panel.
        GameData2.AddItem(itemId);
    }

    public bool UseItem(Button button, ResponseCOData response, string param) {
        string[] neededItems = response.NeededItem;
        bool destroyNeededItem = response.DestroyNeededItem;
        string tipText = response.TipText;
        string tipUnusable = response.TipUnusable;
        string tipUsed = response.TipUsed;
        string itemUsedSe = response.ItemUsedSe;
        // A non-empty param overrides the response with "items;destroy;tip,unusable,used;sound"
        // once spaces are removed. For example, "a,b;true;t1,t2,t3;se1" accepts a or b, resets the
        // selection and plays se1. The param must have four parts and a parsable bool.
        if (!string.IsNullOrEmpty(param)) {
            string[] parts = PanelUtils.StripSpaces(param).Split(';');
            neededItems = parts[0].Split(',');
            destroyNeededItem = bool.Parse(parts[1].Trim());
            string[] tips = parts[2].Split(',');
            tipText = tips[0].Trim();
            tipUnusable = tips[1].Trim();
            tipUsed = tips[2].Trim();
            itemUsedSe = parts[3];
        }
        // Trims in place, so with no param the response's own NeededItem array is changed.
        this.TrimAll(neededItems);
        ItemPanelCtrl itemPanelCtrl = Singleton<PanelManager>.Instance.GetPanelOf<ItemPanelCtrl>(PanelLayer.Message);
        string selectedItem = itemPanelCtrl.GetSelectedItemName();
        TipPanelCtrl tipPanelCtrl = Singleton<PanelManager>.Instance.GetPanelOf<TipPanelCtrl>(PanelLayer.Message);
        if (string.IsNullOrEmpty(selectedItem)) {
            tipPanelCtrl.ShowTip(tipText);
            return false;
        }
        if (!this.ContainsItem(neededItems, selectedItem)) {
            tipPanelCtrl.ShowTip(tipUnusable);
            return false;
        }
        ItemCOData itemCOData;
        Singleton<ConfigRepository>.Instance.TryGetItem(selectedItem, out itemCOData);
        string countKey        = PanelUtils.JoinWithUnderscore(response.PanelName, button.name);
        int       itemValue    = itemCOData.ItemValue;
        Singleton<ButtonActions>.Instance.SetItemCount(countKey, itemValue);
        GameData2.SetLuiValue(selectedItem);
        if (destroyNeededItem) {
            itemPanelCtrl.ResetSelectedItem();
        }
        // Counts uses per button and drops the button once its uses reach the needed-list length.
        // With two needed items, the second use removes the entry, so the next use counts from
        // zero again.
        int       usingCount   = GetUsingCount(button);
        usingCounts[button]    = ++usingCount;
        if (usingCount >= neededItems.Length) {
            usingCounts.Remove(button);
        }
        Singleton<AudioManager>.Instance.PlaySe(itemUsedSe, null);
        tipPanelCtrl.ShowTip(tipUsed);
        return true;
    }

    private void TrimAll(string[] array) {
        for (int i = 0; i < array.Length; i++) {
            array[i] = array[i].Trim();
        }
    }

    private int GetUsingCount(Button button) {
        int count;
        if (!usingCounts.TryGetValue(button, out count)) {
            usingCounts[button] = 0;
            count = 0;
        }
        return count;
    }

    private bool ContainsItem(string[] itemIds, string itemId) {
        for (int i = 0; i < itemIds.Length; i++) {
            if (itemIds[i] == itemId) {
                return true;
            }
        }
        return false;
    }

    private string ValueToItemId(int value) {
        return value.ToString();
    }

    private Dictionary<Button, int> usingCounts = new Dictionary<Button, int>();
}
