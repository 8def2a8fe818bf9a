public class Puzzle102Ctrl : BasePzlPanelCtrl
{
}
