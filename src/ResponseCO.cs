using UnityEngine;

/// <summary>
/// The ResponseCO config asset: its rows.
/// </summary>
public class ResponseCO : ScriptableObject
{
    public ResponseCOData[] dataArray;
}
