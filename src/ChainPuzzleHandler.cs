/*
 * Steps one button through a list of values on each click and shows the matching sprite, then
 * checks the whole puzzle. PuzzleManager.OnClick dispatches here. The current value lives in
 * PuzzleManager's shared state under a key joined from the panel and button names. The solve check
 * compares every configured button's stored value with its right value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChainPuzzleHandler : Singleton<ChainPuzzleHandler>, IPuzzleHandler {
    public override void Init() {
        this.puzzleManager = Singleton<PuzzleManager>.Instance;
    }

    public void HandleChainClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData) {
        string key = PanelUtils.JoinWithUnderscore(panel.name, button.name);
        int tempVal = this.puzzleManager.GetOrInitState(key, btnData.InitValue);
        int nextIdx = 0;
        int nextValue = 0;
        int[] values = puzzle.ValueRange;
        string spriteDir = puzzle.SpriteDir;
        string[] sprites = puzzle.Sprites;
        // A button's own value list, when non-empty, replaces the puzzle-wide one; the sprite
        // folder and sprite names are swapped in together so they stay paired.
        if (btnData.ValueRange.Length != 0) {
            values = btnData.ValueRange;
        }
        if (btnData.Sprites.Length != 0) {
            spriteDir = btnData.SpriteDir;
            sprites = btnData.Sprites;
        }
        // IsBackward is passed by reference so the helper can reverse the direction for later
        // clicks; a false result leaves both state and sprite untouched.
        if (!PuzzleUtil.TryGetNextValue(tempVal, values, ref nextValue, ref nextIdx, btnData.ValueLoopType, ref btnData.IsBackward, btnData.ClickCount)) {
            return;
        }
        this.puzzleManager.SetState(key, nextValue);
        PuzzleUtil.SetButtonSprite(button, nextIdx, spriteDir, sprites);
        if (!puzzle.ManualCheck) {
            this.AdvancePhase(btnData.Phase, button, panel, puzzle);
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

    public void ResetState(BasePzlPanelCtrl panel = null) {
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
    }

    private PuzzleManager puzzleManager;
}
