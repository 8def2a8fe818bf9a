public class Puzzle221Ctrl : BasePzlPanelCtrl
{
}
