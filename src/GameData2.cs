/*
 * Keeps the player's progress in static in-memory collections that are loaded from PlayerDataStore
 * and written back under fixed keys. The static constructor runs on first use of the class and
 * fills each collection from the store, or with an empty one when nothing is stored. Items, solved
 * puzzles and changed objects are saved on every change, but button states and values are saved
 * only when SaveBtnStates or SaveBtnValues is called. Stamina is kept in both PlayerDataStore and
 * PlayerPrefs, and ResetAllData wipes PlayerPrefs as well as the loaded collections.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameData2
{
    private static List<string> oa_items;
    private static List<string> oa_solvedpzls;
    /// <summary>
    /// Maps a panel key to a second map from button key to its change string; SetChangedObj fills
    /// both levels.
    /// </summary>
    private static Dictionary<string, Dictionary<string, string>> oa_changed;
    private static Dictionary<string, int> state;
    private static Dictionary<string, int> values;

    static GameData2()
    {
        ResetState();
        ResetValues();
        CheckIfListNull(ref oa_items, "Items");
        CheckIfListNull(ref oa_solvedpzls, "SolvePzls");
        CheckIfDictionaryNull();
    }

    private static void CheckIfDictionaryNull()
    {
        oa_changed = PlayerDataStore.GetValue("ChangedObjs", null as Dictionary<string, Dictionary<string, string>>);
        if (oa_changed == null)
        {
            oa_changed = new Dictionary<string, Dictionary<string, string>>();
        }
    }

    public static string GetLastStage()
    {
        return PlayerDataStore.GetValue("LastStage", "");
    }
    public static void SetLastStage(string path)
    {
        PlayerDataStore.SetValue("LastStage", path);
    }
    private static void ResetState()
    {
        state = PlayerDataStore.GetValue("BtnStates", null as Dictionary<string, int>);
        if (state == null)
        {
            state = new Dictionary<string, int>();
        }
    }

    private static void ResetValues()
    {
        values = PlayerDataStore.GetValue("BtnValues", null as Dictionary<string, int>);
        if (values == null)
        {
            values = new Dictionary<string, int>();
        }
    }

    /// <summary>
    /// Reads a list by key and puts a new empty list in place of a missing or null value; the ref
    /// parameter lets one method fill each list field.
    /// </summary>
    private static void CheckIfListNull(ref List<string> dataList, string key)
    {
        dataList = PlayerDataStore.GetValue(key, null as List<string>);
        if (dataList == null)
        {
            dataList = new List<string>();
        }
    }

    private static void CheckIfListNull(ref Dictionary<string, List<string>> value, string key)
    {
        value = PlayerDataStore.GetValue(key, null as Dictionary<string, List<string>>);
        if (value == null)
        {
            value = new Dictionary<string, List<string>>();
        }
    }

    public static void SaveBtnStates()
    {
        PlayerDataStore.SetValue("BtnStates", state);
    }

    /// <summary>
    /// With keepSaved false the loaded states are cleared in memory. The same dictionary is
    /// returned either way, so whatever the caller writes into it is what SaveBtnStates stores
    /// later.
    /// </summary>
    public static Dictionary<string, int> GetBtnStates(bool keepSaved)
    {
        if (!keepSaved)
        {
            state.Clear();
        }
        return state;
    }

    public static void SaveBtnValues()
    {
        PlayerDataStore.SetValue("BtnValues", values);
    }

    public static Dictionary<string, int> GetBtnValues(bool keepSaved)
    {
        if (!keepSaved)
        {
            values.Clear();
        }
        return values;
    }

    public static List<string> GetItems()
    {
        return oa_items;
    }

    public static List<string> GetSolvedPuzzles()
    {
        return oa_solvedpzls;
    }

    /// <summary>
    /// Duplicates are ignored, and the whole list is written back only when it actually changes.
    /// </summary>
    public static void AddItem(string item)
    {
        if (!oa_items.Contains(item))
        {
            oa_items.Add(item);
            PlayerDataStore.SetValue("Items", oa_items);
        }
    }

    public static void RemoveItem(string item)
    {
        if (oa_items.Contains(item))
        {
            oa_items.Remove(item);
            PlayerDataStore.SetValue("Items", oa_items);
        }
    }

    public static void AddSolvedPuzzle(string puzzleId)
    {
        if (!oa_solvedpzls.Contains(puzzleId))
        {
            oa_solvedpzls.Add(puzzleId);
            PlayerDataStore.SetValue("SolvePzls", oa_solvedpzls);
        }
    }

    /// <summary>
    /// Creates the inner map the first time a panel key is seen, then overwrites any earlier change
    /// for the same button key, so the last call wins.
    /// </summary>
    public static void SetChangedObj(string panelKey, string btnKey, string change)
    {
        if (!oa_changed.TryGetValue(panelKey, out Dictionary<string, string> panel))
        {
            panel = new Dictionary<string, string>();
            oa_changed[panelKey] = panel;
        }
        panel[btnKey] = change;
        PlayerDataStore.SetValue("ChangedObjs", oa_changed);
    }

    public static Dictionary<string, Dictionary<string, string>> GetChangedObjs()
    {
        return oa_changed;
    }

    /// <summary>
    /// Returns null for an unknown panel key, not an empty map.
    /// </summary>
    public static Dictionary<string, string> GetChangedObjsFor(string panelKey)
    {
        if (!oa_changed.TryGetValue(panelKey, out Dictionary<string, string> panel))
        {
            return null;
        }
        return oa_changed[panelKey];
    }

    /// <summary>
    /// The in-memory collections are cleared so that code still holding them sees empty data;
    /// PlayerPrefs.DeleteAll also removes the stamina copy kept there.
    /// </summary>
    public static void ResetAllData()
    {
        oa_items.Clear();
        oa_solvedpzls.Clear();
        oa_changed.Clear();
        state.Clear();
        PlayerPrefs.DeleteAll();
        PlayerDataStore.Save();
    }

    public static void SaveStamina()
    {
        PlayerDataStore.SetValue("Stamina", StaminaCtrl.Instance.Stamina);
        PlayerPrefs.SetInt("Stamina", StaminaCtrl.Instance.Stamina);
    }

    /// <summary>
    /// Returns the smaller of the two copies, and -1 marks a missing copy. If only the store holds
    /// 7, the result is -1, which StaminaCtrl.Start turns into full stamina.
    /// </summary>
    public static int LoadStamina()
    {
        int prefsStamina = PlayerPrefs.GetInt("Stamina", -1);
        int storedStamina = PlayerDataStore.GetValue("Stamina", -1);
        if (prefsStamina < storedStamina) return prefsStamina;
        return storedStamina;
    }

    public static void SetLuiValue(string uiPath)
    {
        PlayerDataStore.SetValue("LUI", uiPath);
    }

    public static string GetLuiValue()
    {
        return PlayerDataStore.GetValue("LUI", null as string);
    }

    /// <summary>
    /// Passes null as the fallback, so a key that was never saved can give the caller null instead
    /// of an empty list.
    /// </summary>
    public static List<string> LoadStringList(string key)
    {
        return PlayerDataStore.GetValue(key, null as List<string>);
    }

    public static void SaveStringList(string key, List<string> items)
    {
        PlayerDataStore.SetValue(key, items);
    }
}
