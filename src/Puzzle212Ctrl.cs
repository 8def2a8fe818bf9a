public class Puzzle212Ctrl : BasePzlPanelCtrl
{
}
