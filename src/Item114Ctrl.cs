/// <summary>
/// Adds no members; it behaves exactly as the inherited BasePopupPanelCtrl.
/// </summary>
public class Item114Ctrl : BasePopupPanelCtrl
{
}
