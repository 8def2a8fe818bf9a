public class Puzzle121Ctrl : BasePzlPanelCtrl
{
}
