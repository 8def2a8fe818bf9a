public class Puzzle322Ctrl : BasePzlPanelCtrl
{
}
