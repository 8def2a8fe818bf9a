/*
 * Handles a click on a grid puzzle. The clicked button and its neighbours, found by their place in
 * the puzzle's config button list, each step to their next value and show that value's sprite.
 * Each value is kept in PuzzleManager state under the panel name and button name joined with an
 * underscore. Unless the puzzle is checked by hand, the click then checks the answer and moves the
 * phase on. Reading Instance runs Init, which sets puzzleManager before any click.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Puzzle type 203: the buttons form rows of CountsPerRow; a click steps the button and its
/// neighbours left, right, up and down to their next values.
/// </summary>
public class GridPuzzleHandler : Singleton<GridPuzzleHandler>, IPuzzleHandler
{
    private PuzzleManager puzzleManager;

    public override void Init()
    {
        puzzleManager = PuzzleManager.Instance;
    }

    public void HandleGridClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData)
    {
        ConfigRepository.Instance.GetPuzzleButtonsByPuzzle(puzzle.Id, out List<PuzzleBtnCOData> buttons);
        // A button's place in the config list is its grid cell: with perRow 3, index 4 sits in row
        // 1, column 1, so its left is 3, right 5, up 1 and down 7.
        int index = buttons.IndexOf(btnData);
        int perRow = puzzle.CountsPerRow;
        StepButton(panel, puzzle, btnData);
        if (index % perRow > 0)
        {
            StepButton(panel, puzzle, buttons[index - 1]);
        }
        // The column test stops a step from wrapping into the next row, and the count test covers
        // a short last row.
        if (index % perRow < perRow - 1 && index + 1 < buttons.Count)
        {
            StepButton(panel, puzzle, buttons[index + 1]);
        }
        if (index - perRow >= 0)
        {
            StepButton(panel, puzzle, buttons[index - perRow]);
        }
        if (index + perRow < buttons.Count)
        {
            StepButton(panel, puzzle, buttons[index + perRow]);
        }
        if (!puzzle.ManualCheck)
        {
            AdvancePhase(btnData.Phase, button, panel, puzzle);
        }
    }

    /// <summary>
    /// Steps one button to its next value and shows that value's sprite; the button's own values
    /// and sprites win over the puzzle's.
    /// </summary>
    private void StepButton(BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData)
    {
        string key = PanelUtils.JoinWithUnderscore(panel.name, btnData.BtnName);
        int tempVal = puzzleManager.GetOrInitState(key, btnData.InitValue);
        int[] values = btnData.ValueRange.Length != 0 ? btnData.ValueRange : puzzle.ValueRange;
        bool hasOwnSprites = btnData.Sprites.Length != 0;
        int realVal = 0;
        int idx = 0;
        // A value not in the range, or a loop type other than Loop or PingPong, leaves this
        // button's state and sprite as they were.
        if (!PuzzleUtil.TryGetNextValue(tempVal, values, ref realVal, ref idx, btnData.ValueLoopType, ref btnData.IsBackward, btnData.ClickCount))
        {
            return;
        }
        puzzleManager.SetState(key, realVal);
        PuzzleUtil.SetButtonSprite(panel.FindCached<Button>(btnData.BtnName), idx,
            hasOwnSprites ? btnData.SpriteDir : puzzle.SpriteDir, hasOwnSprites ? btnData.Sprites : puzzle.Sprites);
    }

    public void AdvancePhase(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle)
    {
        // On a match, the checked phase runs and the state clears; otherwise the phase goes on
        // without that check.
        if (puzzleManager.AreAllBtnsMatched(puzzle.Id, puzzle.Answer, puzzle.WrongTip, puzzle.WrongSound))
        {
            puzzleManager.ProcessPhaseWithCheck(phase, button, panel, puzzle);
            ClearState();
            return;
        }
        puzzleManager.ProcessPhase(phase, button, panel, puzzle);
    }

    public void ResetState(BasePzlPanelCtrl panel = null)
    {
    }

    public void ClearState(BasePzlPanelCtrl panel = null)
    {
    }
}
