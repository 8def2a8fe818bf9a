using UnityEngine;

/// <summary>
/// The ItemCO config asset: its rows.
/// </summary>
public class ItemCO : ScriptableObject
{
    public ItemCOData[] dataArray;
}
