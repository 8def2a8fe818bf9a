/*
 * Builds a typed code by appending each pressed button's InitValue to PuzzleManager.InputSequence
 * and compares it with the puzzle's answer string. Until the input reaches the answer's length,
 * nothing happens. A mismatch at that length clears the input and counts as a miss, which triggers
 * the wrong-answer phase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CodePuzzleHandler : Singleton<CodePuzzleHandler>, IPuzzleHandler {
    public override void Init() {
        this.puzzleManager = Singleton<PuzzleManager>.Instance;
    }

    public void HandleCodeClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData) {
        int phase = btnData.Phase;
        bool manualCheck = puzzle.ManualCheck;
        // An int added to a string appends its decimal text: InitValue 7 on "42" gives "427".
        this.puzzleManager.InputSequence += btnData.InitValue;
        if (!manualCheck) {
            this.AdvancePhase(phase, button, panel, puzzle);
        }
    }

    public void AdvancePhase(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle) {
        bool isMiss;
        if (this.IsSolved(puzzle, out isMiss)) {
            this.puzzleManager.ProcessPhaseWithCheck(phase, button, panel, puzzle);
            this.ClearState(null);
            return;
        }
        // Partial input is neither right nor wrong, so wrong feedback only comes after a
        // full-length miss.
        if (isMiss) {
            this.puzzleManager.ProcessPhase(phase, button, panel, puzzle);
        }
    }

    public bool IsSolved(PuzzleCOData puzzle, out bool isMiss) {
        return this.CheckAnswer(puzzle.Id, puzzle.Answer, puzzle.WrongTip, puzzle.WrongSound, out isMiss);
    }

    private bool CheckAnswer(string puzzleId, string correctAnswer, string wrongTip, string wrongSound, out bool isMiss) {
        isMiss = false;
        // With answer "4213": "42" returns false without a miss, "4215" resets and sets isMiss,
        // and "4213" returns true.
        if (this.puzzleManager.InputSequence.Length < correctAnswer.Length) {
            return false;
        }
        if (this.puzzleManager.InputSequence != correctAnswer) {
            this.ResetState(null);
            isMiss = true;
            return false;
        }
        return true;
    }

    public void ResetState(BasePzlPanelCtrl panel = null) {
        this.puzzleManager.InputSequence = "";
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
        this.puzzleManager.InputSequence = "";
    }

    private PuzzleManager puzzleManager;
}
