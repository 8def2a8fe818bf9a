public class Puzzle341Ctrl : BasePzlPanelCtrl
{
}
