public class Puzzle414Ctrl : BasePzlPanelCtrl
{
}
