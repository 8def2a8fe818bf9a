using UnityEngine;

/// <summary>
/// The FormulaCO config asset: its rows.
/// </summary>
public class FormulaCO : ScriptableObject
{
    public FormulaCOData[] dataArray;
}
