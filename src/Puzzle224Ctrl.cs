public class Puzzle224Ctrl : BasePzlPanelCtrl
{
}
