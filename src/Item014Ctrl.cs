/// <summary>
/// Adds no members; it behaves exactly as the inherited BasePopupPanelCtrl.
/// </summary>
public class Item014Ctrl : BasePopupPanelCtrl
{
}
