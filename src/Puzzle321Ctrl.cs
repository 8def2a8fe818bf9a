public class Puzzle321Ctrl : BasePzlPanelCtrl
{
}
