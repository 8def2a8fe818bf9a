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
        return this.AreAllItemCountsMatched(id, answer, wrongTip, wrongSound);
    }

    /// <summary>
    /// Solved when each button's stored item count, written by UseItem, equals RightValue; the
    /// answer and tip arguments are not used.
    /// </summary>
    private bool AreAllItemCountsMatched(string id_, string answer, string wrongTip, string wrongSound) {
        ButtonActions cacheMgr = Singleton<ButtonActions>.Instance;
        List<PuzzleBtnCOData> list;
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(id_, out list);
        foreach (PuzzleBtnCOData current in list) {
            string key = PanelUtils.JoinWithUnderscore(current.PanelName, current.BtnName);
            int num = cacheMgr.GetItemCount(key);
            int rightValue = current.RightValue;
            if (num != rightValue) {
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
