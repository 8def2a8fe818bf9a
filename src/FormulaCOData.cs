/*
 * One crafting recipe row that lists three component item ids and the id of the item they compose;
 * the repository indexes it by ComposedItem.
 */
using System;
using UnityEngine;

[Serializable]
public class FormulaCOData
{
    [SerializeField]
    string id;
    [SerializeField]
    string subItem1;
    [SerializeField]
    string subItem2;
    [SerializeField]
    string subItem3;
    [SerializeField]
    string composedItem;
    public string Id { get { return id; } set { id = value; } }
    public string SubItem1 { get { return subItem1; } set { subItem1 = value; } }
    public string SubItem2 { get { return subItem2; } set { subItem2 = value; } }
    public string SubItem3 { get { return subItem3; } set { subItem3 = value; } }
    public string ComposedItem { get { return composedItem; } set { composedItem = value; } }
}
