using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChainPuzzleHandler : Singleton<ChainPuzzleHandler>, IPuzzleHandler {
    public override void Init() {
        this.puzzleManager = Singleton<PuzzleManager>.Instance;
    }

    public void HandleChainClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData) {
        // State is keyed by the panel's and button's object names, so renaming either in the scene
        // loses the stored value.
        string key = PanelUtils.JoinWithUnderscore(panel.name, button.name);
        int tempVal = this.puzzleManager.GetOrInitState(key, btnData.InitValue);
        int num = 0;
        int num2 = 0;
        int[] value = puzzle.ValueRange;
        string value2 = puzzle.SpriteDir;
        string[] value3 = puzzle.Sprites;
        int phase = btnData.Phase;
        bool manualCheck = puzzle.ManualCheck;
        // Per-button values and sprites, when given, override the puzzle-wide ones.
        if (btnData.ValueRange.Length != 0) {
            value = btnData.ValueRange;
        }
        if (btnData.Sprites.Length != 0) {
            value2 = btnData.SpriteDir;
            value3 = btnData.Sprites;
        }
        string loopType = btnData.ValueLoopType;
        // When no next value is found the click changes nothing and no check runs.
        if (!PuzzleUtil.TryGetNextValue(tempVal, value, ref num2, ref num, loopType, ref btnData.IsBackward, btnData.ClickCount)) {
            return;
        }
        this.puzzleManager.SetState(key, num2);
        PuzzleUtil.SetButtonSprite(button, num, value2, value3);
        // With ManualCheck set, solving waits for an explicit AdvancePhase call.
        if (!manualCheck) {
            this.AdvancePhase(phase, button, panel, puzzle);
        }
    }

    public void AdvancePhase(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle) {
        // Any unsolved state takes the failure path, so each click that does not solve the puzzle
        // gives the wrong tip.
        if (this.IsSolved(puzzle)) {
            this.puzzleManager.ProcessPhaseWithCheck(phase, button, panel, puzzle);
            this.ClearState(null);
            return;
        }
        this.puzzleManager.ProcessPhase(phase, button, panel, puzzle);
    }

    public bool IsSolved(PuzzleCOData data_) {
        string id = data_.Id;
        string answer = data_.Answer;
        string wrongTip = data_.WrongTip;
        string wrongSound = data_.WrongSound;
        return this.puzzleManager.AreAllBtnsMatched(id, answer, wrongTip, wrongSound);
    }

    public void ResetState(BasePzlPanelCtrl panel = null) {
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
    }

    private PuzzleManager puzzleManager;
}
