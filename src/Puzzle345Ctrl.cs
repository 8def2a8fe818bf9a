public class Puzzle345Ctrl : BasePzlPanelCtrl
{
}
