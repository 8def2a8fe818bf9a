public class Puzzle114Ctrl : BasePzlPanelCtrl
{
}
