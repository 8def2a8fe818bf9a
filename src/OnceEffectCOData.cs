/*
 * Panel and object name pair that the repository joins into one once-effect key.
 */
using System;
using UnityEngine;

[Serializable]
public class OnceEffectCOData
{
    [SerializeField]
    string panelName;
    [SerializeField]
    string objName;
    public string PanelName { get { return panelName; } set { panelName = value; } }
    public string ObjectName { get { return objName; } set { objName = value; } }
}
