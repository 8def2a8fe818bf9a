/*
 * Manages an inventory bar of buttons whose names start with btnItem. Each slot's first child is
 * its icon, and a slot counts as filled while that child is active. ShowItem fills the first slot
 * whose name still has the prefix and renames it to the item id. The first click on a filled slot
 * swaps in the selection background, and later clicks open the item info panel. Clicking another
 * slot deselects the previous one. ResetSelectedItem empties the selected slot, restores the
 * prefix name and removes the item from GameData2.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ItemPanelCtrl : ProjBasePanelCtrl
{
    /// <summary>
    /// 道具按钮
    /// </summary>
    public Button[] btnItems;
    /// <summary>
    /// 选中道具时的表现
    /// </summary>
    [Header("选中道具时的背景图")]
    public Sprite ItemBg;

    private Sprite tempIcon;
    private Button currClickView;
    /// <summary>
    /// Free slots are recognised by this prefix, so an item id that starts with it would make a
    /// filled slot look free.
    /// </summary>
    private readonly string btnPrefix = "btnItem";
    /// <summary>
    /// Click count per button, reset to 0 by DeselectItem. A count of 1 selects the slot, and 2 or
    /// more opens the info panel.
    /// </summary>
    private Dictionary<Button, int> clickTimes = new Dictionary<Button, int>();

    public override void Start()
    {
        // The order returned here decides which slot ShowItem fills first.
        btnItems = UiUtil.GetChildsItem<Button>(transform, btnPrefix).ToArray();

        foreach (Button itemBtn in btnItems)
        {
            // Each loop iteration captures its own itemBtn, so every lambda passes its own button.
            itemBtn.onClick.Add(() => OnClickItemHanlder(itemBtn));
            clickTimes[itemBtn] = 0;

            HideItem(itemBtn); // 游戏开始时先隐藏
        }
    }

    /// <summary>
    /// 道具被点击的回调
    /// </summary>
    private void OnClickItemHanlder(Button view)
    {
        // 之前点击的不是同一部分则只需重置
        if (currClickView && currClickView != view)
        {
            // Clicking a different slot restores the old one first. Clicking the same slot again
            // keeps its count rising.
            DeselectItem();
        }

        if (!IsDisplay(view))
        {
            // Clicks on an empty slot change nothing more, though any earlier selection has
            // already been cleared.
            return;
        }

        var times = ++clickTimes[view];

        // Example: the first click on a filled slot gives 1 and selects it. The second gives 2 and
        // shows info for view.name, which is the item id, and the third gives 3 and shows it
        // again.
        if (times == 1)
        {
            SelectItemView(view);
        }
        else if (times >= 2)
        {
            Singleton<PanelManager>.Instance.GetPanelOf<ItemInfoPanelCtrl>(PanelLayer.Message)
                .ShowInfoByItemName(view.name);
        }
    }

    private bool IsDisplay(Button view)
    {
        return view.transform.GetChild(0).gameObject.activeInHierarchy;
    }

    /// <summary>
    /// 选中道具的视图效果
    /// </summary>
    /// <param name="view"></param>
    private void SelectItemView(Button view)
    {
        // Only one original sprite is saved, which works because at most one slot is selected at a
        // time.
        tempIcon = view.image.sprite;
        view.image.sprite = ItemBg;

        currClickView = view;
    }

    /// <summary>
    /// Public, and it needs a current selection, because it dereferences currClickView.
    /// </summary>
    public void DeselectItem()
    {
        currClickView.image.sprite = tempIcon;
        clickTimes[currClickView] = 0;
        currClickView = null;
    }

    private void RevealItem(Button view)
    {
        view.transform.GetChild(0).gameObject.SetActive(true);
    }

    private void HideItem(Button view)
    {
        view.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取被选中的道具名称
    /// </summary>
    /// <returns>道具名称</returns>
    public string GetSelectedItemName()
    {
        if (!currClickView) return null;
        return currClickView.name;
    }

    /// <summary>
    /// 把被点击的道具隐藏并且设置新的名称（避免被重新获取）
    /// </summary>
    public void ResetSelectedItem()
    {
        // Needs a selection. The name is read before the rename so that GameData2 removes the
        // right item, and renaming to the bare prefix lets IndexOfIconView reuse the slot.
        HideItem(currClickView);
        var itemName = currClickView.name;

        currClickView.name = "btnItem";
        DeselectItem();

        GameData2.RemoveItem(itemName);
    }

    /// <summary>
    /// 显示获得的道具
    /// </summary>
    public void ShowItem(ItemCOData item, bool isReveal)
    {
        // Only usable items take a slot. Any other item type returns without changing anything.
        if (item.ItemType != ItemConfigType.Usable.GetHashCode())
        {
            return;
        }

        var viewIndex = IndexOfIconView();
        // Skips when there is no free slot, when the first free slot is at index 6 or beyond, or
        // when a slot already carries this id. Example: with 8 buttons and the first 6 filled, the
        // index is 6 and nothing is shown.
        if (viewIndex >= 6 || viewIndex < 0 || btnItems.Any(b => b.name == item.Id))
        {
            return;
        }

        var icon = Singleton<ResourceLoader>.Instance.GetOriginalAsset<Sprite>(item.Icon);

        this.RevealItem(btnItems[viewIndex]);

        // The icon goes on the child image, not on the button's own image, so the selection
        // background swap leaves it alone.
        btnItems[viewIndex].transform.GetChild(0).GetComponent<Image>().sprite = icon;
        btnItems[viewIndex].name = item.Id;
    }

    /// <summary>
    /// Returns the index of the first slot still named with the prefix, or -1 when every slot is
    /// filled.
    /// </summary>
    private int IndexOfIconView()
    {
        for (int j = 0; j < btnItems.Length; ++j)
        {
            if (btnItems[j].name.StartsWith(btnPrefix))
            {
                return j;
            }
        }
        return -1;
    }
}
