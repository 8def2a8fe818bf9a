public class Puzzle103Ctrl : BasePzlPanelCtrl
{
}
