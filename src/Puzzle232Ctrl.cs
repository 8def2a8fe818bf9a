public class Puzzle232Ctrl : BasePzlPanelCtrl
{
}
