public class Puzzle311Ctrl : BasePzlPanelCtrl
{
}
