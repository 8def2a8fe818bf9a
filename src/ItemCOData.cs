/*
 * One item definition row from the item config asset. Unity fills the private fields by their
 * serialized names, and the properties expose them under other names, such as Icon for icon1.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemCOData
{
    [SerializeField]
    string id;
    [SerializeField]
    string name;
    [SerializeField]
    int itemType;
    [SerializeField]
    int itemValue;
    [SerializeField]
    string icon1;
    [SerializeField]
    string desc;
    [SerializeField]
    string clue;
    [SerializeField]
    string composedItem;
    [SerializeField]
    string[] relatedObjs = new string[0];

    public string Id { get { return id; } set { id = value; } }
    public string Name { get { return name; } set { name = value; } }
    public int ItemType { get { return itemType; } set { itemType = value; } }
    public int ItemValue { get { return itemValue; } set { itemValue = value; } }
    public string Icon { get { return icon1; } set { icon1 = value; } }
    public string Description { get { return desc; } set { desc = value; } }
    public string Clue { get { return clue; } set { clue = value; } }
    public string ComposedItem { get { return composedItem; } set { composedItem = value; } }
    public string[] RelatedObjects { get { return relatedObjs; } set { relatedObjs = value; } }
}
