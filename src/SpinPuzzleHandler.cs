/*
 * Rotates a dial button's icon one step per click while its stored value steps through a value
 * list, then checks whether every button holds its right value. The value and direction rules live
 * in PuzzleUtil.TryGetNextValue, which may reverse btnData.IsBackward. The icon turn reads that
 * updated direction. ResetState restores values, rotation, direction and click counts for all
 * buttons of a panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpinPuzzleHandler : Singleton<SpinPuzzleHandler>, IPuzzleHandler {
    public override void Init() {
        this.puzzleManager = Singleton<PuzzleManager>.Instance;
    }

    public void HandleSpinClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData) {
        string key = PanelUtils.JoinWithUnderscore(panel.name, button.name);
        int tempVal = this.puzzleManager.GetOrInitState(key, btnData.InitValue);
        int nextIdx = 0;
        int nextValue = 0;
        int[] values = puzzle.ValueRange;
        // A non-empty per-button value list replaces the puzzle's, and its length also sets the
        // step angle.
        if (btnData.ValueRange.Length != 0) {
            values = btnData.ValueRange;
        }
        if (!PuzzleUtil.TryGetNextValue(tempVal, values, ref nextValue, ref nextIdx, btnData.ValueLoopType, ref btnData.IsBackward, btnData.ClickCount)) {
            return;
        }
        this.puzzleManager.SetState(key, nextValue);
        // Turns clockwise forward and counter-clockwise backward, as the stored value steps.
        this.RotateIcon(button, values.Length, btnData.IsBackward);
        if (!puzzle.ManualCheck) {
            this.AdvancePhase(btnData.Phase, button, panel, puzzle);
        }
    }

    private void RotateIcon(Button button, int allValCount, bool isBackward) {
        // For four values, each step is 360 / 4 = 90 degrees.
        float stepAngle = 360f / allValCount;
        Transform child = button.transform.GetChild(0);
        if (isBackward) {
            child.eulerAngles += new Vector3(0f, 0f, stepAngle);
        }
        else {
            child.eulerAngles -= new Vector3(0f, 0f, stepAngle);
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

    public bool IsSolved(PuzzleCOData puzzle) {
        return this.puzzleManager.AreAllBtnsMatched(puzzle.Id, puzzle.Answer, puzzle.WrongTip, puzzle.WrongSound);
    }

    public void ResetState(BasePzlPanelCtrl panel) {
        string panelName = panel.name;
        List<PuzzleBtnCOData> buttons;
        // The panel name is used as the puzzle id here, so the two must match.
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(panelName, out buttons);
        for (int i = 0; i < buttons.Count; i++) {
            PuzzleBtnCOData btnData = buttons[i];
            string btnName = btnData.BtnName;
            string key = PanelUtils.JoinWithUnderscore(panelName, btnName);
            this.puzzleManager.StoreState(key, btnData.InitValue);
            panel.FindCached<Button>(btnName).transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 0f);
            btnData.IsBackward = false;
            // ClickCount is passed to the value helper on each click, so zeroing it here starts
            // that click history over.
            btnData.ClickCount = 0;
        }
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
    }

    private PuzzleManager puzzleManager;
}
