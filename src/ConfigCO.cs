/*
 * ScriptableObject asset type holding an array of data rows that declare no fields.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigCO : ScriptableObject
{
    public ConfigCOData[] dataArray;
}
[Serializable]
public class ConfigCOData
{
}
