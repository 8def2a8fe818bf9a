/*
 * Solves a puzzle from item counts instead of button values: each configured button's count in
 * ButtonActions, keyed by panel and button names, must equal its RightValue.
 * ItemUsageManager.UseItem writes those counts. A click here only runs the check, and only when
 * the puzzle is not checked manually.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SimplePuzzleHandler : Singleton<SimplePuzzleHandler>, IPuzzleHandler {
    public override void Init() {
        this.puzzleManager = Singleton<PuzzleManager>.Instance;
    }

    public void HandleSimpleClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData) {
        int phase = btnData.Phase;
        bool manualCheck = puzzle.ManualCheck;
        if (!manualCheck) {
            this.AdvancePhase(phase, button, panel, puzzle);
        }
    }

    public void AdvancePhase(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle) {
        // A passing check runs the right phase, and any failing check runs the wrong phase.
        if (this.IsSolved(puzzle)) {
            this.puzzleManager.ProcessPhaseWithCheck(phase, button, panel, puzzle);
            this.ClearState(null);
            return;
        }
        this.puzzleManager.ProcessPhase(phase, button, panel, puzzle);
    }

    public bool IsSolved(PuzzleCOData puzzle) {
        return this.AreAllItemCountsMatched(puzzle.Id, puzzle.Answer, puzzle.WrongTip, puzzle.WrongSound);
    }

    private bool AreAllItemCountsMatched(string puzzleId, string answer, string wrongTip, string wrongSound) {
        ButtonActions cacheMgr = Singleton<ButtonActions>.Instance;
        List<PuzzleBtnCOData> buttons;
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(puzzleId, out buttons);
        // One differing count fails the whole puzzle, and an empty button list counts as solved.
        foreach (PuzzleBtnCOData btnData in buttons) {
            string key = PanelUtils.JoinWithUnderscore(btnData.PanelName, btnData.BtnName);
            int itemCount = cacheMgr.GetItemCount(key);
            if (itemCount != btnData.RightValue) {
                return false;
            }
        }
        return true;
    }

    public void ResetState(BasePzlPanelCtrl panel = null) {
        this.puzzleManager.FirstSelected = null;
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
    }

    private PuzzleManager puzzleManager;
}
