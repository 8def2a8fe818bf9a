using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Lists the texts of the clue items got.
/// </summary>
public class CluePanelCtrl : ProjBasePanelCtrl
{
    private HashSet<string> shownItems = new HashSet<string>();

    public override void Start()
    {
        GetComponent<Button>("btnClose").onClick.Add(() => Close(false, false));
    }

    /// <summary>
    /// Adds the item's clue as a line of txtClues, once per item.
    /// </summary>
    public void ShowItem(ItemCOData item, bool isReveal)
    {
        if (!shownItems.Add(item.Id))
        {
            return;
        }
        Text txtClues = FindCached<Text>("txtClues");
        txtClues.text = string.IsNullOrEmpty(txtClues.text) ? item.Clue : txtClues.text + "\n" + item.Clue;
    }
}
