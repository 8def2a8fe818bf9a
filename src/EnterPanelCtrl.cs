using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The title screen: a new game, or the saved one continued.
/// </summary>
public class EnterPanelCtrl : ProjBasePanelCtrl
{
    [Header("新游戏的第一个关卡")]
    public string firstStage = "Stage01";

    public override void Start()
    {
        GetComponent<Button>("btnNew").onClick.Add(() => StartCoroutine(StartGame(OnClickNew)));
        GetComponent<Button>("btnContinue").onClick.Add(() => StartCoroutine(StartGame(OnClickContinue)));
    }

    /// <summary>
    /// Starts a game as in a fresh run: every panel but the title and the stamina meter loaded anew
    /// in its old place and the puzzles back at their start, then, once the new panels have
    /// started, the choice.
    /// </summary>
    private IEnumerator StartGame(UnityAction choice)
    {
        InterceptMask = null;
        Singleton<ConfigRepository>.Drop();
        foreach (string panelName in ConfigRepository.Instance.GetPanels().Keys)
        {
            ProjBasePanelCtrl panel = PanelManager.Instance.GetPanel(panelName);
            if (panel != this && panel != StaminaCtrl.Instance)
            {
                PanelManager.Instance.UnregisterPanel(panelName, panel);
                PanelManager.Instance.DestroyView(panel.gameObject);
                PanelManager.Instance.GetPanel(panelName).transform.SetSiblingIndex(panel.transform.GetSiblingIndex());
            }
        }
        foreach (PuzzleCOData puzzle in ConfigRepository.Instance.GetPuzzles().Values)
        {
            ConfigRepository.Instance.GetPuzzleButtonsByPuzzle(puzzle.Id, out List<PuzzleBtnCOData> buttons);
            foreach (PuzzleBtnCOData button in buttons)
            {
                PuzzleManager.Instance.StoreState(PanelUtils.JoinWithUnderscore(button.PanelName, button.BtnName), button.InitValue);
            }
            PuzzleManager.Instance.GetPuzzleHandler(puzzle.PuzzleType).ClearState();
        }
        yield return null;
        choice();
    }

    private void OnClickNew()
    {
        GameData2.ResetAllData();
        ButtonActions.Instance.LoadDictionaries(false);
        if (StaminaCtrl.Instance)
        {
            StaminaCtrl.Instance.AddStamina(StaminaCtrl.Instance.MaxStamina);
        }
        EnterStage(firstStage);
    }

    /// <summary>
    /// Gives back every saved item and opens the last stage.
    /// </summary>
    private void OnClickContinue()
    {
        ButtonActions.Instance.LoadDictionaries(true);
        foreach (string item in GameData2.GetItems().ToArray())
        {
            ItemUsageManager.Instance.ApplyItemEffect(item, null, 0);
        }
        string lastStage = GameData2.GetLastStage();
        EnterStage(string.IsNullOrEmpty(lastStage) ? firstStage : lastStage);
    }

    private void EnterStage(string stage)
    {
        PanelManager.Instance.GetPanelOf<ItemPanelCtrl>().SetView(true);
        PanelManager.Instance.GetPanel(stage).SetView(true);
        Close(false, false);
    }
}
