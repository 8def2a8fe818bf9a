using UnityEngine;

/// <summary>
/// The MessageCO config asset: its rows.
/// </summary>
public class MessageCO : ScriptableObject
{
    public MessageCOData[] dataArray;
}
