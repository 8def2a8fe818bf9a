/*
 * Loads every static game configuration table once, when the singleton is constructed, and serves
 * the rows from memory through lookup methods. Each loader reads one config asset through
 * ResourceLoader and indexes its rows by a key, so later lookups are dictionary reads instead of
 * asset loads. Button and puzzle rows get their runtime defaults as they are indexed. The TryGet
 * and Get methods hand out these same row objects, so a change a caller makes to one is seen by
 * every later caller. Messages are the exception: they are fetched from the loader on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 所有静态配置
/// </summary>
public class ConfigRepository : Singleton<ConfigRepository>
{
    /// <summary>
    /// Keyed by panel name, button name and state joined with underscores; a lookup succeeds only
    /// with a key built the same way.
    /// </summary>
    private Dictionary<string, ResponseCOData> responseDic = new Dictionary<string, ResponseCOData>();
    private Dictionary<string, PanelCOData> panelDic = new Dictionary<string, PanelCOData>();
    private Dictionary<string, ItemCOData> itemDic = new Dictionary<string, ItemCOData>();
    private Dictionary<string, FormulaCOData> formulaDic = new Dictionary<string, FormulaCOData>();
    private Dictionary<string, PuzzleCOData> puzzleDic = new Dictionary<string, PuzzleCOData>();
    /// <summary>
    /// Keyed by PanelUtils.JoinWithUnderscore of a row's panel and button names.
    /// </summary>
    private Dictionary<string, PuzzleBtnCOData> puzzleBtnDic = new Dictionary<string, PuzzleBtnCOData>();
    /// <summary>
    /// A list rather than a set, so a repeated panel and object pair appears more than once.
    /// </summary>
    List<string> onceEffects = new List<string>();

    /// <summary>
    /// All tables are loaded before the constructor returns; a loader that throws, for example on a
    /// duplicate key in an Add-based table, stops the tables after it from loading.
    /// </summary>
    public ConfigRepository() : base()
    {
        LoadResponseConfig();
        LoadPanelConfigs();
        LoadItemConfigs();
        LoadFormulaConfigs();
        LoadPuzzleConfigs();
        LoadPuzzleBtnConfigs();
        LoadOnceEffectConfigs();
    }

    /// <summary>
    /// 加载单次特效
    /// </summary>
    void LoadOnceEffectConfigs()
    {
        var onceEffect = ResourceLoader.Instance.LoadConfigFile<OnceEffectCO>("Config/OnceEffectCO");
        foreach (var a in onceEffect.dataArray)
        {
            var key = PanelUtils.JoinWithUnderscore(a.PanelName, a.ObjectName);
            onceEffects.Add(key);
        }
    }

    void LoadPuzzleBtnConfigs()
    {
        var puzzleBtnCO = ResourceLoader.Instance.LoadConfigFile<PuzzleBtnCO>("Config/PuzzleBtnCO");
        foreach (var d in puzzleBtnCO.dataArray)
        {
            var key = PanelUtils.JoinWithUnderscore(d.PanelName, d.BtnName);
            // Dictionary.Add throws on a second row with the same key, so each panel and button
            // pair must be unique in the table.
            puzzleBtnDic.Add(key, d);
            // "Puzzles/Lock" becomes "Puzzles/Lock/", and a value already ending in a slash is
            // left unchanged.
            if (!d.SpriteDir.EndsWith("/"))
            {
                d.SpriteDir += "/";
            }
            // Sets the runtime-only fields, which are never read from the asset, to their starting
            // values before any puzzle uses the row.
            d.IsBackward = false;
            d.ClickCount = 0;
            d.HorBorder = null;
            d.VertBorder = null;
            d.ViewObjInitPos = Vector3.zero;
        }
    }

    void LoadPuzzleConfigs()
    {
        var puzzleCO = ResourceLoader.Instance.LoadConfigFile<PuzzleCO>("Config/PuzzleCO");
        foreach (var d in puzzleCO.dataArray)
        {
            // Puzzle ids must be unique, or Add throws.
            puzzleDic.Add(d.Id, d);
            if (!d.SpriteDir.EndsWith("/"))
            {
                d.SpriteDir += "/";
            }
            d.CurrPhase = 1;
        }
    }

    void LoadResponseConfig()
    {
        var responseCO = ResourceLoader.Instance.LoadConfigFile<ResponseCO>("Config/ResponseCO");
        foreach (var d in responseCO.dataArray)
        {
            // Example: panel "Hall", button "Door" and state 2 give the key "Hall_Door_2".
            var key = d.PanelName + "_" + d.BtnName + "_" + d.State;
            // Unlike the other loaders, a repeated key is skipped, so the first row with a given
            // panel, button and state wins.
            if (!responseDic.ContainsKey(key))
            {
                responseDic.Add(key, d);
            }
        }
    }
    void LoadPanelConfigs()
    {
        var panelCO = ResourceLoader.Instance.LoadConfigFile<PanelCO>("Config/PanelCO");
        foreach (var d in panelCO.dataArray)
        {
            // Panel names must be unique, or Add throws.
            panelDic.Add(d.PanelName, d);
        }
    }
    void LoadItemConfigs()
    {
        var itemCO = ResourceLoader.Instance.LoadConfigFile<ItemCO>("Config/ItemCO");
        foreach (var d in itemCO.dataArray)
        {
            itemDic.Add(d.Id, d);
        }
    }
    void LoadFormulaConfigs()
    {
        var formulaCO = ResourceLoader.Instance.LoadConfigFile<FormulaCO>("Config/FormulaCO");
        foreach (var d in formulaCO.dataArray)
        {
            // Formulas are indexed by the item they produce, not by their own Id, so TryGetFormula
            // takes a composed item id and each item can have only one formula.
            formulaDic.Add(d.ComposedItem, d);
        }
    }

    /// <summary>
    /// 获取指定谜题按钮配置数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool TryGetPuzzleButton(string key, out PuzzleBtnCOData data)
    {
        return puzzleBtnDic.TryGetValue(key, out data);
    }
    /// <summary>
    /// 获取指定谜题的按钮配置数据
    /// </summary>
    /// <param name="puzzleId"></param>
    public void GetPuzzleButtonsByPuzzle(string puzzleId, out List<PuzzleBtnCOData> datAry) 
    {
        // Scans every button row on each call; the list is new each time and is empty when no row
        // has this puzzle id.
        datAry = new List<PuzzleBtnCOData>();
        foreach (var e in puzzleBtnDic.Values)
        {
            if (e.PuzzleId == puzzleId)
            {
                datAry.Add(e);
            }
        }
    }
    /// <summary>
    /// 获取指定谜题指定关卡的按钮配置数据
    /// </summary>
    /// <param name="puzzleId"></param>
    /// <param name="phase"></param>
    public void GetPuzzleButtonsByPhase(string puzzleId, int phase, out List<PuzzleBtnCOData> datAry)
    {
        // Same scan with an added Phase match: puzzle "P1" with phase 2 returns only the P1 rows
        // whose Phase is 2.
        datAry = new List<PuzzleBtnCOData>();
        foreach (var e in puzzleBtnDic.Values)
        {
            if (e.PuzzleId == puzzleId && e.Phase == phase)
            {
                datAry.Add(e);
            }
        }
    }
    /// <summary>
    /// 获取对应回应配置数据
    /// </summary>
    public bool TryGetResponse(string key, out ResponseCOData data)
    {
        return responseDic.TryGetValue(key, out data);
    }
    /// <summary>
    /// 获取指定Panel配置数据
    /// </summary>
    /// <param name="panelName"></param>
    /// <returns></returns>
    public bool TryGetPanel(string panelName, out PanelCOData data)
    {
        return panelDic.TryGetValue(panelName, out data);
    }
    /// <summary>
    /// 获取所有对话配置数据
    /// </summary>
    /// <returns></returns>
    public MessageCOData[] GetMessages()
    {
        // Asks the loader for the message asset on every call and returns that asset's own row
        // array, not a copy.
        var messageCO = ResourceLoader.Instance.LoadConfigFile<MessageCO>("Config/MessageCO");
        return messageCO.dataArray;
    }
    /// <summary>
    /// 获取默认物品配置表
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool TryGetItem(string itemID, out ItemCOData data)
    {
        return itemDic.TryGetValue(itemID, out data);
    }
    /// <summary>
    /// 获取指定合成表配置信息
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool TryGetFormula(string itemID, out FormulaCOData data)
    {
        return formulaDic.TryGetValue(itemID, out data);
    }

    public bool TryGetPuzzle(string id, out PuzzleCOData data)
    {
        return puzzleDic.TryGetValue(id, out data);
    }

    /// <summary>
    /// These return the repository's own collections, so adding, removing or changing entries
    /// through them alters what every later lookup sees.
    /// </summary>
    public Dictionary<string, PanelCOData> GetPanels() { return panelDic; }
    public Dictionary<string, PuzzleCOData> GetPuzzles() { return puzzleDic; }
    public List<string> GetOnceEffectKeys() { return onceEffects; }
}
