public class Puzzle101Ctrl : BasePzlPanelCtrl
{
}
