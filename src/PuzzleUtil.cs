using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rules and views that the puzzle handlers share.
/// </summary>
public static class PuzzleUtil
{
    public static bool IsSolved(string puzzleId)
    {
        return GameData2.GetSolvedPuzzles().Contains(puzzleId);
    }

    /// <summary>
    /// Finds tempVal in values and steps to the next one: "Loop" goes forward and wraps, "PingPong"
    /// goes on and turns at either end (flipping isBackward). Another loop type, or a value not
    /// found, gives false.
    /// </summary>
    public static bool TryGetNextValue(int tempVal, int[] values, ref int realVal, ref int idx, string loopType, ref bool isBackward, int clickCount)
    {
        int i = Array.IndexOf(values, tempVal);
        if (i < 0)
        {
            return false;
        }
        if (loopType == ValueLoopType.Loop.ToString())
        {
            idx = (i + 1) % values.Length;
        }
        else if (loopType == ValueLoopType.PingPong.ToString())
        {
            if (isBackward ? i == 0 : i == values.Length - 1)
            {
                isBackward = !isBackward;
            }
            idx = isBackward ? i - 1 : i + 1;
        }
        else
        {
            return false;
        }
        realVal = values[idx];
        return true;
    }

    /// <summary>
    /// Shows the sprite of index idx, when there is one.
    /// </summary>
    public static void SetButtonSprite(Button button, int idx, string spriteDir, string[] sprites)
    {
        if (idx < 0 || idx >= sprites.Length)
        {
            return;
        }
        button.image.sprite = ResourceLoader.Instance.GetOriginalAsset<Sprite>(spriteDir + sprites[idx]);
    }

    public static void InitPzlButton(Button button, int initValue, int[] values, string spriteDir, string[] sprites)
    {
        SetButtonSprite(button, Array.IndexOf(values, initValue), spriteDir, sprites);
    }

    /// <summary>
    /// Shows a solved puzzle: each of its buttons at its right value, with that value's sprite, and
    /// no longer answering.
    /// </summary>
    public static void InitPzlStepButton(BasePzlPanelCtrl panel, string puzzleId)
    {
        ConfigRepository.Instance.TryGetPuzzle(puzzleId, out PuzzleCOData puzzle);
        ConfigRepository.Instance.GetPuzzleButtonsByPuzzle(puzzleId, out List<PuzzleBtnCOData> buttons);
        foreach (PuzzleBtnCOData data in buttons)
        {
            Button button = panel.FindCached<Button>(data.BtnName);
            if (!button)
            {
                continue;
            }
            PuzzleManager.Instance.StoreState(PanelUtils.JoinWithUnderscore(panel.name, data.BtnName), data.RightValue);
            int[] values = data.ValueRange.Length != 0 ? data.ValueRange : puzzle.ValueRange;
            bool hasOwnSprites = data.Sprites.Length != 0;
            InitPzlButton(button, data.RightValue, values, hasOwnSprites ? data.SpriteDir : puzzle.SpriteDir, hasOwnSprites ? data.Sprites : puzzle.Sprites);
            button.interactable = false;
        }
    }
}
