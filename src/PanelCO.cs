using UnityEngine;

/// <summary>
/// The PanelCO config asset: its rows.
/// </summary>
public class PanelCO : ScriptableObject
{
    public PanelCOData[] dataArray;
}
