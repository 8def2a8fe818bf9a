/*
 * Turns a dial button through a ring of values while sliding a linked view object on the panel,
 * keeping that object inside bounds cached from its start position. Each click finds the next
 * value with a ping-pong rule that reverses direction when the slide would leave the bounds. The
 * click then stores that value in PuzzleManager's state, rotates the button's first child one step
 * and moves the view object by MoveDistance. CacheSlotPositions must run first, because the bounds
 * and the reset position come from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RotatePuzzleHandler : Singleton<RotatePuzzleHandler>, IPuzzleHandler {
    public override void Init() {
        this.puzzleManager = Singleton<PuzzleManager>.Instance;
    }

    public void HandleRotateClick(Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle, PuzzleBtnCOData btnData) {
        string key = PanelUtils.JoinWithUnderscore(panel.name, button.name);
        int tempVal = this.puzzleManager.GetOrInitState(key, btnData.InitValue);
        int nextIdx = 0;
        int nextValue = 0;
        int[] values = puzzle.ValueRange;
        if (btnData.ValueRange.Length != 0) {
            values = btnData.ValueRange;
        }
        // A false result, from an unknown value or an unsupported loop type, leaves state,
        // rotation and position unchanged.
        if (!this.TryGetNextValue(tempVal, values, ref nextValue, ref nextIdx, panel, btnData)) {
            return;
        }
        this.puzzleManager.SetState(key, nextValue);
        // Reads the direction the lookup just wrote back, so rotation and slide follow any
        // reversal.
        this.RotateAndMove(panel, button, values.Length, btnData);
        if (!puzzle.ManualCheck) {
            this.AdvancePhase(btnData.Phase, button, panel, puzzle);
        }
    }

    /// <summary>
    /// Only the PingPong_Ring loop type advances, and it needs at least two values. CanMove reads
    /// btnData.IsBackward, which still holds the old direction, so each test checks one step in the
    /// current direction before any flip. For example, with values [0,1,2,3], moving forward from 1
    /// gives 2 if the view can slide, otherwise 0 with the direction reversed.
    /// </summary>
    private bool TryGetNextValue(int tempVal, int[] values, ref int realVal, ref int idx, BasePzlPanelCtrl panel, PuzzleBtnCOData btnData) {
        string loopType = btnData.ValueLoopType;
        bool isBackward = btnData.IsBackward;
        int clickCount = btnData.ClickCount;
        for (int i = 0; i < values.Length; i++) {
            if (tempVal == values[i]) {
                if (loopType == ValueLoopType.PingPong_Ring.ToString()) {
                    if (!isBackward) {
                        // At the first value going forward, index 1 is tried only while
                        // ClickCount, which includes this click, is below the value count. After
                        // that, or when blocked, it jumps to the last value and reverses.
                        if (i == 0) {
                            if (clickCount < values.Length) {
                                realVal = values[1];
                                idx = 1;
                                if (!this.CanMove(panel, btnData)) {
                                    idx = values.Length - 1;
                                    realVal = values[idx];
                                    isBackward = !isBackward;
                                }
                            }
                            else {
                                realVal = values[values.Length - 1];
                                idx = values.Length - 1;
                                isBackward = !isBackward;
                            }
                        }
                        else if (i == values.Length - 1) {
                            realVal = values[0];
                            idx = 0;
                            if (!this.CanMove(panel, btnData)) {
                                idx = values.Length - 2;
                                realVal = values[idx];
                                isBackward = !isBackward;
                            }
                        }
                        else {
                            realVal = values[i + 1];
                            idx = i + 1;
                            if (!this.CanMove(panel, btnData)) {
                                idx = i - 1;
                                realVal = values[idx];
                                isBackward = !isBackward;
                            }
                        }
                    }
                    else if (i == 0) {
                        realVal = values[1];
                        idx = 1;
                        isBackward = !isBackward;
                    }
                    else {
                        realVal = values[i - 1];
                        idx = i - 1;
                        // If blocked going backward, it steps the other way, wrapping with the
                        // modulo, and turns forward.
                        if (!this.CanMove(panel, btnData)) {
                            idx = (i + 1) % values.Length;
                            realVal = values[idx];
                            isBackward = !isBackward;
                        }
                    }
                }
                else {
                    return false;
                }
                // The direction is written back only when a value was found.
                btnData.IsBackward = isBackward;
                return true;
            }
        }
        return false;
    }

    private void RotateAndMove(BasePzlPanelCtrl panel, Button button, int allValCount, PuzzleBtnCOData btnData) {
        string viewObj = btnData.ViewObj;
        float[] moveDistance = btnData.MoveDistance;
        bool isBackward = btnData.IsBackward;
        // One step is a full turn divided by the value count, e.g. 90 degrees for four values.
        float stepAngle = 360f / allValCount;
        Transform child = button.transform.GetChild(0);
        if (isBackward) {
            child.eulerAngles += new Vector3(0f, 0f, stepAngle);
        }
        else {
            child.eulerAngles -= new Vector3(0f, 0f, stepAngle);
        }
        Transform viewTransform = panel.FindCached<Transform>(viewObj);
        // With fewer than two distances, the view object stays where it is.
        if (moveDistance.Length < 2) {
            return;
        }
        Vector3 offset = new Vector3(moveDistance[0], moveDistance[1], 0f);
        if (isBackward) {
            viewTransform.localPosition -= offset;
        }
        else {
            viewTransform.localPosition += offset;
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

    /// <summary>
    /// Predicts the view object's position after one slide in the current direction and tests it
    /// against the cached borders; MoveDistance needs at least two entries here.
    /// </summary>
    private bool CanMove(BasePzlPanelCtrl panel, PuzzleBtnCOData btnData) {
        float[] moveDistance = btnData.MoveDistance;
        string panelName = panel.name;
        Transform viewTransform = panel.FindCached<Transform>(btnData.ViewObj);
        Vector3 offset = new Vector3(moveDistance[0], moveDistance[1], 0f);
        Vector3 checkPos = viewTransform.localPosition + offset;
        if (btnData.IsBackward) {
            checkPos = viewTransform.localPosition - offset;
        }
        return this.IsInsideBorders(checkPos, btnData.HorBorder, btnData.VertBorder, panelName, btnData.BtnName);
    }

    /// <summary>
    /// Each bound is an inclusive [min, max] pair, and a null or empty array leaves that axis free.
    /// </summary>
    private bool IsInsideBorders(Vector3 CheckPos, float[] HorBorder, float[] VertBoder, string panelName, string btnName) {
        if (HorBorder != null) {
            if (HorBorder.Length != 0) {
                if (CheckPos.x < HorBorder[0] || HorBorder[1] < CheckPos.x) {
                    return false;
                }
            }
        }
        if (VertBoder != null) {
            if (VertBoder.Length != 0) {
                if (CheckPos.y < VertBoder[0] || VertBoder[1] < CheckPos.y) {
                    return false;
                }
            }
        }
        return true;
    }

    public void ResetState(BasePzlPanelCtrl panel) {
        string panelName = panel.name;
        List<PuzzleBtnCOData> buttons;
        // The panel name is used as the puzzle id in this lookup, so the two must match.
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(panelName, out buttons);
        for (int i = 0; i < buttons.Count; i++) {
            PuzzleBtnCOData btnData = buttons[i];
            string btnName = btnData.BtnName;
            string key = PanelUtils.JoinWithUnderscore(panelName, btnName);
            this.puzzleManager.StoreState(key, btnData.InitValue);
            // Puts every button back to its initial value, zero rotation, cached view position,
            // forward direction and zero clicks.
            panel.FindCached<Button>(btnName).transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 0f);
            panel.FindCached<Transform>(btnData.ViewObj).localPosition = btnData.ViewObjInitPos;
            btnData.IsBackward = false;
            btnData.ClickCount = 0;
        }
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
    }

    /// <summary>
    /// Must run before clicks or resets use the bounds and start position. Each limit pair extends
    /// from the current position: x 100 with HorIncLimit [30, 50] gives a horizontal border of [70,
    /// 150].
    /// </summary>
    public void CacheSlotPositions(BasePzlPanelCtrl panel) {
        string panelName = panel.name;
        List<PuzzleBtnCOData> buttons;
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(panelName, out buttons);
        foreach (PuzzleBtnCOData btnData in buttons) {
            Transform viewTransform = panel.FindCached<Transform>(btnData.ViewObj);
            // Stops at the first button whose view object is not found, so later buttons keep
            // their earlier cached values.
            if (!viewTransform) {
                return;
            }
            Vector3 localPosition = viewTransform.localPosition;
            btnData.ViewObjInitPos = localPosition;
            if (btnData.HorIncLimit.Length != 0) {
                btnData.HorBorder = new float[]
                {
                    localPosition.x - btnData.HorIncLimit[0],
                    localPosition.x + btnData.HorIncLimit[1]
                };
            }
            if (btnData.VertIncLimit.Length != 0) {
                btnData.VertBorder = new float[]
                {
                    localPosition.y - btnData.VertIncLimit[0],
                    localPosition.y + btnData.VertIncLimit[1]
                };
            }
        }
    }




    private PuzzleManager puzzleManager;
}
