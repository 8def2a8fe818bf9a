public class Puzzle217Ctrl : BasePzlPanelCtrl
{
}
