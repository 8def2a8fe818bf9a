public class Puzzle112Ctrl : BasePzlPanelCtrl
{
}
