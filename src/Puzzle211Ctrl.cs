public class Puzzle211Ctrl : BasePzlPanelCtrl
{
}
