using UnityEngine.UI;

/// <summary>
/// Puzzle type 202: the buttons must be clicked in the answer's order.
/// </summary>
public class OrderPuzzleHandler : Singleton<OrderPuzzleHandler>, IPuzzleHandler
{
    private PuzzleManager puzzleManager;

    public override void Init()
    {
        puzzleManager = PuzzleManager.Instance;
    }

    /// <summary>
    /// Appends the button's InitValue to the input sequence.
    /// </summary>
    public void HandleOrderClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData)
    {
        puzzleManager.InputSequence += btnData.InitValue;
        if (!puzzle.ManualCheck)
        {
            AdvancePhase(btnData.Phase, button, panel, puzzle);
        }
    }

    /// <summary>
    /// Solved when the sequence equals the answer; a sequence the answer does not start with is
    /// cleared and takes the wrong path at once; a correct prefix waits.
    /// </summary>
    public void AdvancePhase(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        string input = puzzleManager.InputSequence ?? "";
        if (input == puzzle.Answer)
        {
            puzzleManager.ProcessPhaseWithCheck(phase, button, panel, puzzle);
            ClearState();
        }
        else if (!puzzle.Answer.StartsWith(input))
        {
            ClearState();
            puzzleManager.ProcessPhase(phase, button, panel, puzzle);
        }
    }

    public void ResetState(BasePzlPanelCtrl panel = null)
    {
        puzzleManager.ResetInputSequence();
    }

    public void ClearState(BasePzlPanelCtrl panel = null)
    {
        puzzleManager.ResetInputSequence();
    }
}
