// Stand-in for the Unity engine: PlayerPrefs, small values kept in playerprefs.json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Named ints kept in playerprefs.json in Application.persistentDataPath; read on first use
    /// (again when that folder changes) and written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static JObject values;
        private static string loadedFrom;

        private static JObject Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (values == null || file != loadedFrom)
                {
                    values = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                    loadedFrom = file;
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JToken v = Values[key];
            return v != null && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.RemoveAll();
            Save();
        }

        /// <summary>
        /// Writes the file.
        /// </summary>
        public static void Save()
        {
            JObject current = Values;
            File.WriteAllText(loadedFrom, current.ToString(Formatting.Indented));
        }
    }
}
