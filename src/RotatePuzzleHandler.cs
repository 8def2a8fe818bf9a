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
        int num = this.puzzleManager.GetOrInitState(key, btnData.InitValue);
        int num2 = 0;
        int num3 = 0;
        int[] value = puzzle.ValueRange;
        int phase = btnData.Phase;
        bool manualCheck = puzzle.ManualCheck;
        if (btnData.ValueRange.Length != 0) {
            value = btnData.ValueRange;
        }
        if (!this.TryGetNextValue(num, value, ref num3, ref num2, panel, btnData)) {
            return;
        }
        this.puzzleManager.SetState(key, num3);
        // Rotation and movement follow the IsBackward value TryGetNextValue just stored.
        this.RotateAndMove(panel, button, value.Length, btnData);
        if (!manualCheck) {
            this.AdvancePhase(phase, button, panel, puzzle);
        }
    }

    /// <summary>
    /// Only the PingPong_Ring loop type moves; any other type, or a state not in values, returns
    /// false. Forward steps go up the list and backward steps down. When CanMove blocks the view
    /// object, the step goes the other way and the direction flips. Needs at least two values.
    /// </summary>
    private bool TryGetNextValue(int tempVal, int[] values, ref int realVal, ref int idx, BasePzlPanelCtrl ppc_, PuzzleBtnCOData btnData_) {
        string loopType = btnData_.ValueLoopType;
        bool flag = btnData_.IsBackward;
        int clickCount = btnData_.ClickCount;
        for (int i = 0; i < values.Length; i++) {
            if (tempVal == values[i]) {
                if (loopType == ValueLoopType.PingPong_Ring.ToString()) {
                    if (!flag) {
                        if (i == 0) {
                            // From index 0, while clicks are fewer than the count of values, the
                            // next step is up to index 1. Otherwise it goes back to the last value
                            // and turns backward.
                            if (clickCount < values.Length) {
                                realVal = values[1];
                                idx = 1;
                                if (!this.CanMove(ppc_, btnData_)) {
                                    idx = values.Length - 1;
                                    realVal = values[idx];
                                    flag = !flag;
                                }
                            }
                            else {
                                realVal = values[values.Length - 1];
                                idx = values.Length - 1;
                                flag = !flag;
                            }
                        }
                        else if (i == values.Length - 1) {
                            // At the end going forward the value wraps to index 0; if blocked, it
                            // steps back to the next-to-last value.
                            realVal = values[0];
                            idx = 0;
                            if (!this.CanMove(ppc_, btnData_)) {
                                idx = values.Length - 2;
                                realVal = values[idx];
                                flag = !flag;
                            }
                        }
                        else {
                            realVal = values[i + 1];
                            idx = i + 1;
                            if (!this.CanMove(ppc_, btnData_)) {
                                idx = i - 1;
                                realVal = values[idx];
                                flag = !flag;
                            }
                        }
                    }
                    else if (i == 0) {
                        realVal = values[1];
                        idx = 1;
                        flag = !flag;
                    }
                    else {
                        realVal = values[i - 1];
                        idx = i - 1;
                        if (!this.CanMove(ppc_, btnData_)) {
                            idx = (i + 1) % values.Length;
                            realVal = values[idx];
                            flag = !flag;
                        }
                    }
                }
                else {
                    return false;
                }
                btnData_.IsBackward = flag;
                return true;
            }
        }
        return false;
    }

    private void RotateAndMove(BasePzlPanelCtrl ppc_, Button button, int allValCount, PuzzleBtnCOData btnData_) {
        string viewObj = btnData_.ViewObj;
        float[] moveDistance = btnData_.MoveDistance;
        bool flag = btnData_.IsBackward;
        // Each step turns by an equal share of a full turn. Example: 4 values give 90 degrees.
        // Forward turns clockwise, backward counter-clockwise.
        float d = 360f / allValCount;
        Transform child = button.transform.GetChild(0);
        if (flag) {
            child.eulerAngles += new Vector3(0f, 0f, d);
        }
        else {
            child.eulerAngles -= new Vector3(0f, 0f, d);
        }
        Transform transform = ppc_.FindCached<Transform>(viewObj);
        // A MoveDistance with fewer than two entries only rotates the icon.
        if (moveDistance.Length < 2) {
            return;
        }
        Vector3 v = new Vector3(moveDistance[0], moveDistance[1], 0f);
        if (flag) {
            transform.localPosition -= v;
        }
        else {
            transform.localPosition += v;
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
    /// Tests the position one step ahead in the current direction; MoveDistance must have two
    /// entries here or it throws.
    /// </summary>
    private bool CanMove(BasePzlPanelCtrl panel, PuzzleBtnCOData btnData_) {
        float[] moveDistance = btnData_.MoveDistance;
        string panelName = panel.name;
        string btnName = btnData_.BtnName;
        string viewObj = btnData_.ViewObj;
        Transform transform = panel.FindCached<Transform>(viewObj);
        Vector3 v = new Vector3(moveDistance[0], moveDistance[1], 0f);
        bool flag = btnData_.IsBackward;
        float[] horBorder = btnData_.HorBorder;
        float[] vertBorder = btnData_.VertBorder;
        Vector3 checkPos = transform.localPosition + v;
        if (flag) {
            checkPos = transform.localPosition - v;
        }
        return this.IsInsideBorders(checkPos, horBorder, vertBorder, panelName, btnName);
    }

    /// <summary>
    /// A null or empty border array leaves that axis unbounded; the bounds are inclusive.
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
        string name_ = panel.name;
        List<PuzzleBtnCOData> list;
        // The panel name serves as the puzzle id for the button lookup.
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(name_, out list);
        for (int i = 0; i < list.Count; i++) {
            PuzzleBtnCOData puzzleBtnCOData = list[i];
            string text = puzzleBtnCOData.BtnName;
            string key_ = PanelUtils.JoinWithUnderscore(name_, text);
            int initValue = puzzleBtnCOData.InitValue;
            this.puzzleManager.StoreState(key_, initValue);
            // Puts the icon back to zero rotation, the view object back to its cached start
            // position, and the direction and click count back to their start.
            panel.FindCached<Button>(text).transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, 0f);
            string viewObj = puzzleBtnCOData.ViewObj;
            panel.FindCached<Transform>(viewObj).localPosition = puzzleBtnCOData.ViewObjInitPos;
            puzzleBtnCOData.IsBackward = false;
            puzzleBtnCOData.ClickCount = 0;
        }
    }

    public void ClearState(BasePzlPanelCtrl panel = null) {
    }

    /// <summary>
    /// Must run before any moves, because borders are measured from the position at this moment.
    /// Example: x 100 with limits [20,30] gives border [80,130]. One missing view object stops the
    /// loop for all later buttons.
    /// </summary>
    public void CacheSlotPositions(BasePzlPanelCtrl panel) {
        string name_ = panel.name;
        List<PuzzleBtnCOData> list;
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(name_, out list);
        foreach (PuzzleBtnCOData puzzleBtnCOData in list) {
            string viewObj = puzzleBtnCOData.ViewObj;
            Transform transform = panel.FindCached<Transform>(viewObj);
            if (!(transform)) {
                return;
            }
            Vector3 localPosition = transform.localPosition;
            puzzleBtnCOData.ViewObjInitPos = localPosition;
            if (puzzleBtnCOData.HorIncLimit.Length != 0) {
                puzzleBtnCOData.HorBorder = new float[]
                {
                    localPosition.x - puzzleBtnCOData.HorIncLimit[0],
                    localPosition.x + puzzleBtnCOData.HorIncLimit[1]
                };
            }
            if (puzzleBtnCOData.VertIncLimit.Length != 0) {
                puzzleBtnCOData.VertBorder = new float[]
                {
                    localPosition.y - puzzleBtnCOData.VertIncLimit[0],
                    localPosition.y + puzzleBtnCOData.VertIncLimit[1]
                };
            }
        }
    }




    private PuzzleManager puzzleManager;
}
