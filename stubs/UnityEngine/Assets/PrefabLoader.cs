// Stand-in for the Unity engine: prefab assets, read here from JSON files under Resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Builds a prefab asset from a JSON node tree: name, active, tag, localPosition, localScale,
    /// localEulerAngles, components ({"type": simple class name, field: value, ...}) and children.
    /// </summary>
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static bool referencesLoaded;

        /// <summary>
        /// Unity reads prefabs from its own serialized asset data. This stub instead builds a new
        /// object tree from a JSON node tree on each uncached load.
        /// </summary>
        internal static GameObject Build(JObject root, string defaultName)
        {
            List<KeyValuePair<Component, JObject>> pending = new List<KeyValuePair<Component, JObject>>();
            GameObject go = BuildNode(root, null, defaultName, pending);
            foreach (KeyValuePair<Component, JObject> p in pending)
            {
                Serialized.Populate(p.Key, p.Value, go);
                Serialized.Normalize(p.Key);
            }
            return go;
        }

        private static GameObject BuildNode(JObject node, Transform parent, string defaultName, List<KeyValuePair<Component, JObject>> pending)
        {
            GameObject go = new GameObject((string)node["name"] ?? defaultName, true);
            go.SetActive((bool?)node["active"] ?? true);
            go.tag = (string)node["tag"] ?? go.tag;
            Transform t = go.transform;
            t.SetParent(parent, false);
            t.localPosition = Vector(node["localPosition"], 0f);
            t.localScale = Vector(node["localScale"], 1f, Vector3.one);
            JToken euler = node["localEulerAngles"];
            t.localEulerAngles = euler is JValue z ? new Vector3(0f, 0f, (float)z) : Vector(euler, 0f);
            foreach (JObject spec in (node["components"] as JArray ?? new JArray()).OfType<JObject>())
            {
                string typeName = (string)spec["type"];
                // Unity links a prefab's components to their scripts by asset reference. Here the
                // type is looked up by simple class name, and the first non-abstract component
                // class with that name across the loaded assemblies is used.
                Type type = FindType(typeName);
                if (type == null)
                {
                    Debug.LogError("Prefab '" + go.name + "': no component type named '" + typeName + "'");
                    continue;
                }
                Component c = typeof(Transform).IsAssignableFrom(type) ? t : (Component)Activator.CreateInstance(type, true);
                if (c != t)
                {
                    go.Attach(c);
                }
                pending.Add(new KeyValuePair<Component, JObject>(c, spec));
            }
            foreach (JObject child in (node["children"] as JArray ?? new JArray()).OfType<JObject>())
            {
                BuildNode(child, t, "GameObject", pending);
            }
            return go;
        }

        private static Vector3 Vector(JToken token, float defaultZ, Vector3 missing = default(Vector3))
        {
            if (!(token is JArray a))
            {
                return missing;
            }
            Vector3 v = (Vector3)Serialized.Numbers(a, typeof(Vector3));
            return a.Count < 3 ? new Vector3(v.x, v.y, defaultZ) : v;
        }

        /// <summary>
        /// The component class of that simple name in the loaded assemblies (and those they use).
        /// </summary>
        internal static Type FindType(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (types.TryGetValue(name, out Type found))
            {
                return found;
            }
            found = Scan(name);
            if (found == null && !referencesLoaded)
            {
                referencesLoaded = true;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                {
                    foreach (AssemblyName reference in a.GetReferencedAssemblies())
                    {
                        try
                        {
                            Assembly.Load(reference);
                        }
                        catch (Exception)
                        {
                            // Not loadable here: its types are not needed.
                        }
                    }
                }
                found = Scan(name);
            }
            if (found != null)
            {
                types[name] = found;
            }
            return found;
        }

        private static Type Scan(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in all)
                {
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                    {
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
