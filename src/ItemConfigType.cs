/// <summary>
/// ItemCOData.ItemType: a usable item goes to the item bar, a clue to the clue panel.
/// </summary>
public enum ItemConfigType
{
    Usable = 1,
    Clue = 2,
}
