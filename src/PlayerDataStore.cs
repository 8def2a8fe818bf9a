using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The saved progress: one JSON file in Application.persistentDataPath. A value once read stays live,
/// so a list changed in place is saved as it is.
/// </summary>
public static class PlayerDataStore
{
    private const string FileName = "playerdata.json";

    private static JObject stored;
    private static Dictionary<string, object> live = new Dictionary<string, object>();

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, FileName); }
    }

    private static JObject Stored
    {
        get
        {
            if (stored == null)
            {
                stored = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
            }
            return stored;
        }
    }

    public static T GetValue<T>(string key, T def)
    {
        if (live.TryGetValue(key, out object value))
        {
            return (T)value;
        }
        JToken token = Stored[key];
        if (token == null)
        {
            return def;
        }
        T result = token.ToObject<T>();
        live[key] = result;
        return result;
    }

    /// <summary>
    /// Keeps the value and writes the file at once.
    /// </summary>
    public static void SetValue<T>(string key, T value)
    {
        live[key] = value;
        Save();
    }

    public static void Save()
    {
        foreach (KeyValuePair<string, object> pair in live)
        {
            Stored[pair.Key] = pair.Value == null ? JValue.CreateNull() : JToken.FromObject(pair.Value);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, Stored.ToString(Formatting.Indented));
    }
}
