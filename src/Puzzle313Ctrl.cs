public class Puzzle313Ctrl : BasePzlPanelCtrl
{
}
