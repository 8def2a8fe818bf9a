/*
 * Lets the player pick two buttons and exchange both their stored values and their images. The
 * first pick is kept in SelectedButton between clicks. The second click swaps with it, clears the
 * selection and checks whether every button now holds its right value. Reset and clear both drop a
 * pending selection.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SwapPuzzleHandler : Singleton<SwapPuzzleHandler>, IPuzzleHandler {
    public Button SelectedButton {
        get {
            return this.selectedButton;
        }
    
        set {
            this.selectedButton = value;
        }
    }

    public override void Init() {
        this.puzzleManager = Singleton<PuzzleManager>.Instance;
    }

    public void HandleSwapClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData) {
        int phase = btnData.Phase;
        bool manualCheck = puzzle.ManualCheck;
        if (this.SelectedButton == null) {
            string key = PanelUtils.JoinWithUnderscore(panel.name, button.name);
            int state = this.puzzleManager.GetOrInitState(key, btnData.InitValue);
            // A stored value of 0 marks a slot that cannot be picked first, though it can still be
            // the target of a swap.
            if (state == 0) {
                return;
            }
            this.SelectedButton = button;
            return;
        } else {
            // Clicking the selected button again is ignored, and it stays selected.
            if (this.SelectedButton == button) {
                return;
            }
            string key = PanelUtils.JoinWithUnderscore(panel.name, this.SelectedButton.name);
            PuzzleBtnCOData selectedData;
            // The selected button's config is found by the joined panel-and-button key, the same
            // key form used for states.
            Singleton<ConfigRepository>.Instance.TryGetPuzzleButton(key, out selectedData);
            this.SwapStates(panel.name, selectedData, btnData);
            this.SwapSprites(this.SelectedButton, button);
            this.SelectedButton = null;
            if (!manualCheck) {
                this.AdvancePhase(phase, button, panel, puzzle);
            }
            return;
        }
    }

    /// <summary>
    /// Both keys are seeded with their InitValue if missing, then exchanged: values 3 and 5 become
    /// 5 and 3.
    /// </summary>
    private void SwapStates(string pzlLogicId, PuzzleBtnCOData first, PuzzleBtnCOData second) {
        string firstKey = PanelUtils.JoinWithUnderscore(pzlLogicId, first.BtnName);
        int firstValue = this.puzzleManager.GetOrInitState(firstKey, first.InitValue);
        string secondKey = PanelUtils.JoinWithUnderscore(pzlLogicId, second.BtnName);
        int secondValue = this.puzzleManager.GetOrInitState(secondKey, second.InitValue);
        this.puzzleManager.StoreState(secondKey, firstValue);
        this.puzzleManager.StoreState(firstKey, secondValue);
    }

    private void SwapSprites(Button first, Button second) {
        // Only the Image sprites change places; the buttons themselves stay where they are.
        Sprite sprite = second.GetComponent<Image>().sprite;
        second.GetComponent<Image>().sprite = first.GetComponent<Image>().sprite;
        first.GetComponent<Image>().sprite = sprite;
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

    public void ResetState(BasePzlPanelCtrl panel = null) {
        this.SelectedButton = null;
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
        this.SelectedButton = null;
    }

    private PuzzleManager puzzleManager;

    private Button selectedButton;
}
