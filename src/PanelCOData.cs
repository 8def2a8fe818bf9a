/*
 * One panel row from the panel config asset, indexed by PanelName in the repository.
 */
using System;
using UnityEngine;

[Serializable]
public class PanelCOData
{
    [SerializeField]
    string panelName;
    [SerializeField]
    string pre;
    [SerializeField]
    string next;
    [SerializeField]
    string parent;
    [SerializeField]
    string animObj;
    /// <summary>
    /// Both reset arrays default to empty arrays rather than null.
    /// </summary>
    [SerializeField]
    string[] resetObjs = new string[0];
    [SerializeField]
    int[] resetToStates = new int[0];
    [SerializeField]
    string tipInfo;
    /// <summary>
    /// Unity serializes the private fields by name, so renaming pre, next or another field stops
    /// existing assets from filling it. The properties can be renamed freely.
    /// </summary>
    public string PanelName { get { return panelName; } set { panelName = value; } }
    public string PrevPanel { get { return pre; } set { pre = value; } }
    public string NextPanel { get { return next; } set { next = value; } }
    public string ParentPanel { get { return parent; } set { parent = value; } }
    public string AnimObject { get { return animObj; } set { animObj = value; } }
    public string[] ResetObjects { get { return resetObjs; } set { resetObjs = value; } }
    public int[] ResetToStates { get { return resetToStates; } set { resetToStates = value; } }
    public string TipInfo { get { return tipInfo; } set { tipInfo = value; } }
}
