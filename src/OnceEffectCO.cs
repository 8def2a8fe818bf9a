using UnityEngine;

/// <summary>
/// The OnceEffectCO config asset: its rows.
/// </summary>
public class OnceEffectCO : ScriptableObject
{
    public OnceEffectCOData[] dataArray;
}
