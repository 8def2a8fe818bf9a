public class Puzzle218Ctrl : BasePzlPanelCtrl
{
}
