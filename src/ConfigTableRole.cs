/*
 * Defines the entry type for role rows and a table that fills itself from the Role CSV asset as
 * soon as it is constructed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleConfig : ConfigEntry
{
    public string Description;
    public List<int> TempList;

    public override string ToString()
    {
        return string.Format("ID-{0}, Name-{1},TmpList-{2}", _id, _name, TempList.Count);
    }

}

public class RoleTable : ConfigTable<RoleConfig, RoleTable>
{

    public RoleTable()
    {
        // Resources paths carry no extension.
        LoadCSV("Config/csv/Role", "gb2312");
    }
}
