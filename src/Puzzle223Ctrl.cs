public class Puzzle223Ctrl : BasePzlPanelCtrl
{
}
