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
        int num = 0;
        int num2 = 0;
        int[] value = puzzle.ValueRange;
        int phase = btnData.Phase;
        bool manualCheck = puzzle.ManualCheck;
        if (btnData.ValueRange.Length != 0) {
            value = btnData.ValueRange;
        }
        string loopType = btnData.ValueLoopType;
        if (!PuzzleUtil.TryGetNextValue(tempVal, value, ref num2, ref num, loopType, ref btnData.IsBackward, btnData.ClickCount)) {
            return;
        }
        this.puzzleManager.SetState(key, num2);
        // Turns clockwise forward and counter-clockwise backward, as the stored value steps.
        this.RotateIcon(button, value.Length, btnData.IsBackward);
        if (!manualCheck) {
            this.AdvancePhase(phase, button, panel, puzzle);
        }
    }

    private void RotateIcon(Button button, int allValCount, bool isBackward) {
        float d = 360f / allValCount;
        Transform child = button.transform.GetChild(0);
        if (isBackward) {
            child.eulerAngles += new Vector3(0f, 0f, d);
        }
        else {
            child.eulerAngles -= new Vector3(0f, 0f, d);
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
        return this.puzzleManager.AreAllBtnsMatched(id, answer, wrongTip, wrongSound);
    }

    /// <summary>
    /// Puts each button back at InitValue and zero rotation, and clears its direction and click
    /// count.
    /// </summary>
    public void ResetState(BasePzlPanelCtrl panel) {
        string name_ = panel.name;
        List<PuzzleBtnCOData> list;
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(name_, out list);
        for (int i = 0; i < list.Count; i++) {
            PuzzleBtnCOData puzzleBtnCOData = list[i];
            string text = puzzleBtnCOData.BtnName;
            string key_ = PanelUtils.JoinWithUnderscore(name_, text);
            int initValue = puzzleBtnCOData.InitValue;
            this.puzzleManager.StoreState(key_, initValue);
            panel.FindCached<Button>(text).transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 0f);
            puzzleBtnCOData.IsBackward = false;
            puzzleBtnCOData.ClickCount = 0;
        }
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
    }

    private PuzzleManager puzzleManager;
}
