// Stand-in for the Unity engine: Resources, assets loaded from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads "A/B" from Resources/A/B.*: .json gives a prefab, a ScriptableObject or an
    /// AnimationClip; .png a Sprite; .wav an AudioClip; any file a TextAsset. Loaded assets are
    /// kept, so the same path gives the same asset.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>
        /// Lets Encoding.GetEncoding find code pages such as gb2312, as Unity's runtime does.
        /// </summary>
#pragma warning disable CA2255 // the engine assembly sets this up as it loads
        [ModuleInitializer]
        internal static void RegisterCodePages()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
#pragma warning restore CA2255

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// The asset at path as that type, or null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            path = path.Replace('\\', '/').Trim('/');
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out Object asset) && asset)
            {
                return asset;
            }
            // Unity loads Resources assets that are packed into the build. This stub reads loose
            // files from a Resources folder beside the program.
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (file.Length == 0 || !Directory.Exists(dir))
            {
                return null;
            }
            foreach (string candidate in Directory.GetFiles(dir, file + ".*").OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(candidate) != file)
                {
                    continue;
                }
                try
                {
                    asset = Make(candidate, path, systemTypeInstance);
                }
                catch (Exception e)
                {
                    Debug.LogError("Resources: cannot read '" + path + "': " + e.Message);
                    return null;
                }
                if (asset != null)
                {
                    cache[key] = asset;
                    return asset;
                }
            }
            return null;
        }

        /// <summary>
        /// Every asset of type T directly in that folder, by file name.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            List<T> found = new List<T>();
            IEnumerable<string> names = Directory.GetFiles(dir).Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(n => n, StringComparer.Ordinal);
            foreach (string name in names)
            {
                if (Load(path.Length == 0 ? name : path + "/" + name, typeof(T)) is T asset)
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        internal static void ClearCache() => cache.Clear();

        private static Object Make(string file, string path, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string baseName = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                // Any file becomes a TextAsset here. Unity gives TextAssets only for the text and
                // binary extensions it recognises, such as .txt, .json or .bytes.
                return new TextAsset(File.ReadAllBytes(file)) { name = baseName };
            }
            if (ext == ".json")
            {
                JToken json = JToken.Parse(File.ReadAllText(file));
                JObject obj = json as JObject;
                bool looksLikePrefab = obj != null && (obj["components"] != null || obj["children"] != null);
                if (obj != null && (type == typeof(GameObject) || (type == typeof(Object) && looksLikePrefab)))
                {
                    return PrefabLoader.Build(obj, baseName);
                }
                if (obj != null && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(type);
                    Serialized.Populate(so, obj, null);
                    Serialized.Normalize(so);
                    so.name = baseName;
                    return so;
                }
                if (obj != null && (type == typeof(AnimationClip) || (type == typeof(Object) && obj["length"] != null)))
                {
                    return new AnimationClip { name = baseName, length = (float?)obj["length"] ?? 0f };
                }
            }
            else if ((ext == ".png" || ext == ".jpg") && type.IsAssignableFrom(typeof(Sprite)))
            {
                // Any .png or .jpg gives an empty Sprite named by its full resource path. In Unity
                // the name is the file name alone, and the image must be imported as a sprite.
                return new Sprite { name = path };
            }
            else if ((ext == ".wav" || ext == ".ogg" || ext == ".mp3") && type.IsAssignableFrom(typeof(AudioClip)))
            {
                return new AudioClip { name = path };
            }
            return type == typeof(Object) ? new TextAsset(File.ReadAllBytes(file)) { name = baseName } : null;
        }
    }
}
