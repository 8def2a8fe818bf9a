using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's panel: its PanelCO row, its buttons wired to their configured responses, its saved
/// changes applied when shown, and the navigation of a stage.
/// </summary>
public class ProjBasePanelCtrl : BasePanelCtrl
{
    /// <summary>
    /// This panel's PanelCO row, or null.
    /// </summary>
    protected PanelCOData panelData;

    protected override void Awake()
    {
        base.Awake();
        ConfigRepository.Instance.TryGetPanel(name, out panelData);
        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            string key = PanelUtils.JoinWithUnderscore(name, button.name);
            if (ConfigRepository.Instance.TryGetResponse(key + "_1", out ResponseCOData _)
                || ConfigRepository.Instance.TryGetPuzzleButton(key, out PuzzleBtnCOData _))
            {
                button.onClick.AddListener(() => StartCoroutine(ButtonActions.Instance.OnClick(button, this)));
            }
        }
    }

    public virtual void Start()
    {
    }

    public override void Open(bool handlerEnable = true)
    {
        SetView(handlerEnable);
    }

    /// <summary>
    /// Shows the panel with its saved changes and solved state; a stage also sets its links, the
    /// navigation and the last stage.
    /// </summary>
    public virtual void SetView(bool isAni = true)
    {
        base.Open(isAni);
        ApplyChangedObjs();
        RefreshSolvedState();
        if (panelData == null || string.IsNullOrEmpty(panelData.PrevPanel + panelData.NextPanel + panelData.ParentPanel))
        {
            return;
        }
        Pre = PanelManager.Instance.GetPanel(panelData.PrevPanel);
        Next = PanelManager.Instance.GetPanel(panelData.NextPanel);
        Parent = PanelManager.Instance.GetPanel(panelData.ParentPanel);
        PanelManager.Instance.GetPanelOf<NavPanelCtrl>().ShowFor(this);
        GameData2.SetLastStage(name);
    }

    /// <summary>
    /// "1" destroys the object, "2" shows it, "3" hides it and "4-name" gives it that sprite.
    /// </summary>
    private void ApplyChangedObjs()
    {
        Dictionary<string, string> changed = GameData2.GetChangedObjsFor(name);
        if (changed == null)
        {
            return;
        }
        foreach (KeyValuePair<string, string> pair in changed)
        {
            Transform obj = FindCached<Transform>(pair.Key);
            if (!obj)
            {
                continue;
            }
            if (pair.Value == "1")
            {
                Destroy(obj.gameObject);
            }
            else if (pair.Value == "2" || pair.Value == "3")
            {
                obj.gameObject.SetActive(pair.Value == "2");
            }
            else if (pair.Value.StartsWith("4-"))
            {
                obj.GetComponent<Image>().sprite = ResourceLoader.Instance.GetOriginalAsset<Sprite>(pair.Value.Substring(2));
            }
        }
    }

    /// <summary>
    /// The T on the panel's object of that name.
    /// </summary>
    public T GetComponent<T>(string name) where T : Component
    {
        return FindCached<T>(name);
    }

    public virtual void RefreshSolvedState()
    {
    }

    public virtual void SetInteractive()
    {
    }

    public virtual void SetUnInteractive()
    {
    }

    public virtual void ShowTip()
    {
    }

    public virtual void HideTip()
    {
    }
}
