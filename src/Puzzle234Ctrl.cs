public class Puzzle234Ctrl : BasePzlPanelCtrl
{
}
