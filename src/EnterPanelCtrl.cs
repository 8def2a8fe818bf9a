using UnityEngine;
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
        GetComponent<Button>("btnNew").onClick.Add(OnClickNew);
        GetComponent<Button>("btnContinue").onClick.Add(OnClickContinue);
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
