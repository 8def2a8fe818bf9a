public class Puzzle413Ctrl : BasePzlPanelCtrl
{
}
