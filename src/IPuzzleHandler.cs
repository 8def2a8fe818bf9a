/// <summary>
/// One puzzle type's rules, as PuzzleManager and BasePzlPanelCtrl call them.
/// </summary>
public interface IPuzzleHandler
{
    void AdvancePhase(int phase, UnityEngine.UI.Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle);

    void ResetState(BasePzlPanelCtrl panel = null);

    void ClearState(BasePzlPanelCtrl panel = null);
}
