using UnityEngine;

/// <summary>
/// The PuzzleBtnCO config asset: its rows.
/// </summary>
public class PuzzleBtnCO : ScriptableObject
{
    public PuzzleBtnCOData[] dataArray;
}
