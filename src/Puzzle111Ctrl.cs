public class Puzzle111Ctrl : BasePzlPanelCtrl
{
}
