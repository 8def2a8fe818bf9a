/*
 * Routes puzzle button clicks to a handler by puzzle type and holds the state those handlers
 * share: integer values per panel-and-button key, the typed code sequence and selection slots.
 * Handlers update the state, then call ProcessPhaseWithCheck on success or ProcessPhase on
 * failure. Both show a tip, play its sound a frame later and run the phase's configured behavior
 * as a coroutine through ButtonActions. Only the success path records the puzzle as solved, after
 * its last phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PuzzleManager : Singleton<PuzzleManager> {
    public Button FirstSelected {
        get {
            return this.firstSelected;
        }
    
        set {
            this.firstSelected = value;
        }
    }

    public Button SecondSelected {
        get {
            return this.secondSelected;
        }
    
        set {
            this.secondSelected = value;
        }
    }

    public string InputSequence {
        get {
            return this.inputSequence;
        }
    
        set {
            this.inputSequence = value;
        }
    }

    /// <summary>
    /// Plays the click sound and bumps ClickCount before dispatch, so handlers see a count that
    /// includes this click; an unknown type still does both and then nothing else.
    /// </summary>
    public void OnClick(Button button, BasePzlPanelCtrl panel, PuzzleBtnCOData btnData) {
        string puzzleId = btnData.PuzzleId;
        PuzzleCOData puzzle;
        if (!Singleton<ConfigRepository>.Instance.TryGetPuzzle(puzzleId, out puzzle)) {
            return;
        }
        Singleton<AudioManager>.Instance.PlaySe(btnData.BtnSe, null);
        btnData.ClickCount++;
        string puzzleType = puzzle.PuzzleType;
        if (puzzleType == "101") {
            Singleton<ChainPuzzleHandler>.Instance.HandleChainClick(button, panel, puzzle, btnData);
            return;
        }
        if (puzzleType == "102") {
            Singleton<SwapPuzzleHandler>.Instance.HandleSwapClick(button, panel, puzzle, btnData);
            return;
        }
        if (puzzleType == "103") {
            Singleton<SpinPuzzleHandler>.Instance.HandleSpinClick(button, panel, puzzle, btnData);
            return;
        }
        if (puzzleType == "103-2") {
            Singleton<RotatePuzzleHandler>.Instance.HandleRotateClick(button, panel, puzzle, btnData);
            return;
        }
        if (puzzleType == "104") {
            Singleton<SimplePuzzleHandler>.Instance.HandleSimpleClick(button, panel, puzzle, btnData);
            return;
        }
        if (puzzleType == "201") {
            Singleton<CodePuzzleHandler>.Instance.HandleCodeClick(button, panel, puzzle, btnData);
            return;
        }
        if (puzzleType == "202") {
            Singleton<OrderPuzzleHandler>.Instance.HandleOrderClick(button, panel, puzzle, btnData);
            return;
        }
        if (puzzleType == "203") {
            Singleton<GridPuzzleHandler>.Instance.HandleGridClick(button, panel, puzzle, btnData);
            return;
        }
    }

    private void IncrementCounter(string key) {
        if (!this.counters.ContainsKey(key)) {
            this.counters[key] = 1;
            return;
        }
        this.counters[key] = this.counters[key] + 1;
    }

    private int GetCounter(string key) {
        return this.counters[key];
    }

    public void SetState(string key, int value) {
        this.states[key] = value;
    }

    /// <summary>
    /// A missing key is stored with the default, so later GetState calls for it succeed; GetState
    /// has no default and expects the key to exist.
    /// </summary>
    public int GetOrInitState(string key, int defVal) {
        int value;
        if (!this.states.TryGetValue(key, out value)) {
            this.states[key] = defVal;
            value = defVal;
        }
        return value;
    }

    public int GetState(string key) {
        return this.states[key];
    }

    public void StoreState(string key, int value) {
        this.states[key] = value;
    }

    /// <summary>
    /// Phase numbers are 1-based and pick one entry of RightBehaviors split on '|'. With PhaseNum 3
    /// and "a|b|c", phase 2 runs "b" and advances CurrPhase, while phase 3 runs "c" and marks the
    /// puzzle solved.
    /// </summary>
    public void ProcessPhaseWithCheck(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle) {
        this.ShowTip(puzzle.RightTip, puzzle.RightSound);
        if (!puzzle.KeepOpen) {
            panel.CloseBase();
        }
        string[] behaviors = puzzle.RightBehaviors.Split('|');
        // If the behavior count differs from PhaseNum, the method stops here, after the tip and
        // any panel close, so no behavior runs and no solve is recorded.
        if (puzzle.PhaseNum != behaviors.Length) {
            return;
        }
        string behavior = behaviors[phase - 1];
        Singleton<MonoLizer>.Instance.StartRoutine(this.PlayPhaseRoutine(button, panel, behavior));
        if (phase < puzzle.PhaseNum) {
            puzzle.CurrPhase++;
            return;
        }
        PuzzleUtil.InitPzlStepButton(panel, puzzle.Id);
        GameData2.AddSolvedPuzzle(puzzle.Id);
    }


    public void ProcessPhase(int phase, Button button, BasePzlPanelCtrl panel, PuzzleCOData puzzle) {
        this.ShowTip(puzzle.WrongTip, puzzle.WrongSound);
        // An empty WrongBehavior leaves the wrong tip and sound as the only feedback.
        if (string.IsNullOrEmpty(puzzle.WrongBehavior)) {
            return;
        }
        string[] behaviors = puzzle.WrongBehavior.Split('|');
        if (puzzle.PhaseNum != behaviors.Length) {
            return;
        }
        string behavior = behaviors[phase - 1];
        Singleton<MonoLizer>.Instance.StartRoutine(this.PlayPhaseRoutine(button, panel, behavior));
        // A wrong answer can still move CurrPhase on, but this path never records a solve.
        if (phase < puzzle.PhaseNum) {
            puzzle.CurrPhase++;
        }
    }

    /// <summary>
    /// Buttons never clicked are seeded with their InitValue, so a button whose InitValue equals
    /// its RightValue counts as matched untouched. Keys come from the configured panel and button
    /// names and must equal the keys handlers build from the live panel and button.
    /// </summary>
    public bool AreAllBtnsMatched(string puzzleId, string answer, string wrongTip, string wrongSound) {
        List<PuzzleBtnCOData> buttons;
        Singleton<ConfigRepository>.Instance.GetPuzzleButtonsByPuzzle(puzzleId, out buttons);
        foreach (PuzzleBtnCOData btnData in buttons) {
            string key = PanelUtils.JoinWithUnderscore(btnData.PanelName, btnData.BtnName);
            int state = this.GetOrInitState(key, btnData.InitValue);
            if (state != btnData.RightValue) {
                return false;
            }
        }
        return true;
    }

    public void ShowTip(string tip, string sound) {
        Singleton<PanelManager>.Instance.GetPanelOf<TipPanelCtrl>(PanelLayer.Message).ShowTip(tip);
        // The sound starts on the next frame, through a coroutine that yields null once before
        // playing.
        Singleton<MonoLizer>.Instance.StartRoutine(this.PlaySoundNextFrame(sound));
    }

    private IEnumerator PlaySoundNextFrame(string sound) {
        yield return null;
        Singleton<AudioManager>.Instance.PlaySe(sound, null);
    }

    public void ResetInputSequence() {
        this.InputSequence = "";
    }

    /// <summary>
    /// Steps are split on '-', unless the text holds '+', in which case '+' alone separates them,
    /// so the two separators cannot be mixed. InPuzzlePhase is set for the whole run and cleared only
    /// when every step has finished.
    /// </summary>
    public IEnumerator PlayPhaseRoutine(Button button, ProjBasePanelCtrl panel, string behavior) {
        string[] steps = behavior.Split(new Char[]{'-'});
        if (behavior.Contains("+")) {
            steps = behavior.Split(new Char[]{'+'});
        }
        FlagState.SetFlags(FlagState.InPuzzlePhase);
        for (int i = 0; i < steps.Length; i++) {
            // Each step's routine is yielded, so it finishes before the next step starts.
            yield return Singleton<ButtonActions>.Instance.ExecuteSingleActionRoutine(button, panel, steps[i]);
        }
        FlagState.Clear(FlagState.InPuzzlePhase);
    }

    /// <summary>
    /// Returns null for any type not listed; the mapping mirrors the dispatch in OnClick.
    /// </summary>
    public IPuzzleHandler GetPuzzleHandler(string puzzleType) {
        IPuzzleHandler result = null;
        if (puzzleType == "101") {
            result = Singleton<ChainPuzzleHandler>.Instance;
        }
        else if (puzzleType == "102") {
            result = Singleton<SwapPuzzleHandler>.Instance;
        }
        else if (puzzleType == "103") {
            result = Singleton<SpinPuzzleHandler>.Instance;
        }
        else if (puzzleType == "104") {
            result = Singleton<SimplePuzzleHandler>.Instance;
        }
        else if (puzzleType == "103-2") {
            result = Singleton<RotatePuzzleHandler>.Instance;
        }
        else if (puzzleType == "201") {
            result = Singleton<CodePuzzleHandler>.Instance;
        }
        else if (puzzleType == "202") {
            result = Singleton<OrderPuzzleHandler>.Instance;
        }
        else if (puzzleType == "203") {
            result = Singleton<GridPuzzleHandler>.Instance;
        }
        return result;
    }


    public void ProcessPuzzleById(string puzzleId, BasePzlPanelCtrl panel) {
        PuzzleCOData puzzle;
        if (!Singleton<ConfigRepository>.Instance.TryGetPuzzle(puzzleId, out puzzle)) {
            return;
        }
        // Passing PhaseNum as the phase runs the final right behavior and records the solve
        // without a button, whatever CurrPhase holds.
        this.ProcessPhaseWithCheck(puzzle.PhaseNum, null, panel, puzzle);
    }


    /// <summary>
    /// Per-key puzzle values, keyed by joined panel and button names.
    /// </summary>
    private Dictionary<string, int> states = new Dictionary<string, int>();

    private Dictionary<string, int> counters = new Dictionary<string, int>();

    private Button firstSelected;

    private Button secondSelected;

    private string inputSequence;
}
