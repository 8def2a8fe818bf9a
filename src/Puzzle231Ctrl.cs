public class Puzzle231Ctrl : BasePzlPanelCtrl
{
}
