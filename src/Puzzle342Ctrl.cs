public class Puzzle342Ctrl : BasePzlPanelCtrl
{
}
