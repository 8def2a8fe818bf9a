/*
 * Extends the popup panel with phased puzzles, looked up in config by the GameObject's name. Start
 * runs the popup setup, wires an optional confirm button and reads the puzzle type. Types "101"
 * and "203" then set up each configured button, while "103-2" caches slot positions. Each confirm
 * steps through phase_N children until the last phase, then passes the state to the type's
 * handler, and if the puzzle is still unsolved it goes on to the next phase. Close resets the
 * handler's state unless the puzzle is solved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasePzlPanelCtrl : BasePopupPanelCtrl
{
    /// <summary>
    /// 阶段对象的前缀
    /// </summary>
    public const string PhaseObjPrefix = "phase_";
    /// <summary>
    /// 当前的谜题类型
    /// </summary>
    [Header("谜题类型,为 OrderClick 时会清理点击顺序的记录")]
    public string pzlType;
    public Button btnConfirm;

    public override void Start()
    {
        base.Start();
        btnConfirm = GetComponent<Button>(nameof(btnConfirm));
        // The confirm button is optional, and panels without one never advance through
        // OnClickConfirm.
        if (btnConfirm)
        {
            btnConfirm.onClick.Add(OnClickConfirmHanlder);
        }

        // InitData must run first, because InitView branches on the pzlType it sets.
        InitData();
        InitView();
    }

    private void OnClickConfirmHanlder()
    {
        OnClickConfirm();
    }

    /// <summary>
    /// 相当于谜题脚本的入口
    /// </summary>
    private void OnClickConfirm()
    {
        var currName = gameObject.name;
        var ret = Singleton<ConfigRepository>.Instance.TryGetPuzzle(currName, out PuzzleCOData pzlData);
        // Panels whose name has no puzzle config ignore confirm clicks.
        if (!ret) return;

        var currIdx = pzlData.CurrPhase;           // 谜题的当前阶段
        var maxPhase = pzlData.PhaseNum;           // 谜题的最大阶段

        // 切阶段处理（因为目前模式是点击确认切阶段）
        if (currIdx < maxPhase)
        {
            NextPhaseOfCurrPuzzle(pzlData);
            return;
        }

        // 最后剩下的就还在当前阶段

        // 交给对应的谜题处理
        var firstSelected = Singleton<PuzzleManager>.Instance.FirstSelected;
        // The handler gets the current phase, the manager's FirstSelected value, this panel and
        // the config entry.
        Singleton<PuzzleManager>.Instance
            .GetPuzzleHandler(pzlType)
            .AdvancePhase(currIdx, firstSelected, this, pzlData);

        // 未解谜过
        if (!PuzzleUtil.IsSolved(currName))
        {
            // Spin puzzles also clear their SpinPuzzleHandler state before the phase changes.
            if (pzlType == "103")
            {
                Singleton<SpinPuzzleHandler>.Instance.ResetState(this);
            }

            // Here currIdx equals PhaseNum when the phase never went past it, so this wraps back
            // to phase 1.
            NextPhaseOfCurrPuzzle(pzlData);
        }
    }

    /// <summary>
    /// 当前谜题阶段的下一阶段
    /// </summary>
    /// <param name="pzlData"></param>
    private void NextPhaseOfCurrPuzzle(PuzzleCOData pzlData)
    {
        var currIdx = pzlData.CurrPhase;

        // 谜题的最后阶段回到第一阶段
        var phase = currIdx + 1;
        // Example with PhaseNum 3: 1 becomes 2, 2 becomes 3, and 3 becomes 1.
        if (currIdx == pzlData.PhaseNum) phase = 1;

        // 记录下一阶段的指数
        pzlData.CurrPhase = phase;

        // 隐藏当前阶段
        var currPhaseObjName = PhaseObjPrefix + currIdx;
        var currPhaseObj = GetComponent<Transform>(currPhaseObjName);
        // Both phase children must exist. With PhaseNum 1 the same child is hidden and then shown
        // again.
        currPhaseObj.gameObject.SetActive(false);

        // 显示下阶段
        var nextPhaseObjName = PhaseObjPrefix + phase;
        var nextPhaseObj = GetComponent<Transform>(nextPhaseObjName);
        nextPhaseObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 文本初始化
    /// </summary>
    private void InitData()
    {
        var currName = gameObject.name;

        var ret = Singleton<ConfigRepository>.Instance.TryGetPuzzle(currName, out PuzzleCOData pzlData);
        if (!ret)
        {
            pzlType = "";
            return;
        }
        pzlType = pzlData.PuzzleType;
    }

    /// <summary>
    /// 初始化视图
    /// </summary>
    private void InitView()
    {
        var currName = gameObject.name;

        // Only these two types get per-button setup from config.
        if (pzlType == "101" || pzlType == "203")
        {
            var ret = Singleton<ConfigRepository>.Instance.TryGetPuzzle(currName, out PuzzleCOData pzlData);
            if (!ret) return;

            // 初始化通用视图方式
            var defaultStateImagesPath = pzlData.Sprites;
            var defaultSpriteFilePath = pzlData.SpriteDir;
            var defaultClickAnimation = pzlData.ValueRange;

            Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(currName, out List<PuzzleBtnCOData> btnMsColl);
            for (int i = 0; i < btnMsColl.Count; i++)
            {
                var btnInfo = btnMsColl[i];

                // 点击的动画判断处理
                if (btnInfo.ValueRange.Length != 0)
                {
                    defaultClickAnimation = btnInfo.ValueRange;
                }

                // 按钮图片的判断处理
                if (btnInfo.Sprites.Length != 0)
                {
                    defaultSpriteFilePath = btnInfo.SpriteDir;
                    defaultStateImagesPath = btnInfo.Sprites;
                }

                var btnAnqiIdx = btnInfo.InitValue;
                var btnSelectObj = GetComponent<Button>(btnInfo.BtnName);
                // Buttons listed in config but missing from this panel's hierarchy are skipped.
                if (!btnSelectObj) continue;

                PuzzleUtil.InitPzlButton(btnSelectObj, btnAnqiIdx, defaultClickAnimation, defaultSpriteFilePath, defaultStateImagesPath);
            }
        }
        else if (pzlType == "103-2")
        {
            Singleton<RotatePuzzleHandler>.Instance.CacheSlotPositions(this);
        }
    }

    public override void RefreshSolvedState()
    {
        if (string.IsNullOrEmpty(pzlType)) return;
        var itemName = gameObject.name;
        var retInfos = GameData2.GetSolvedPuzzles();
        // Only puzzles in GameData2's solved list get their buttons set through InitPzlStepButton.
        if (retInfos.Contains(itemName))
        {
            PuzzleUtil.InitPzlStepButton(this, itemName);
        }
    }

    public override void Close(bool isClose = false, bool isDestroy = false)
    {
        var currName = gameObject.name;
        // Solved puzzles close through CloseBase, which skips the handler reset and ignores the
        // caller's flags, always passing false, false.
        if (PuzzleUtil.IsSolved(currName))
        {
            CloseBase();
            return;
        }

        // A panel with no puzzle entry has no handler to reset.
        if (!string.IsNullOrEmpty(pzlType))
        {
            Singleton<PuzzleManager>.Instance.GetPuzzleHandler(this.pzlType)
                .ResetState(this);
        }

        // Unsolved puzzles pass the caller's flags on to the inherited Close.
        base.Close(isClose, isDestroy);
    }

    /// <summary>
    /// Public way to close that skips this class's reset logic and calls the inherited Close with
    /// false, false.
    /// </summary>
    public void CloseBase()
    {
        base.Close(false, false);
    }
}
