using UnityEngine;

/// <summary>
/// The PuzzleCO config asset: its rows.
/// </summary>
public class PuzzleCO : ScriptableObject
{
    public PuzzleCOData[] dataArray;
}
