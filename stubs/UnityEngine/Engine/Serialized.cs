// Stand-in for the Unity engine: its serializer, which decides which fields an asset or a copy keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's serialization rules: public or [SerializeField] instance fields (not static,
    /// readonly or [NonSerialized]) of serializable types, base classes included. Used to copy
    /// objects (Instantiate) and to read them from JSON (fields by their field names).
    /// </summary>
    internal static class Serialized
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// The serialized fields of a type, the most derived first.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && IsSerializable(f.FieldType, 0))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        private static bool IsSerializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (depth == 0 && t.IsArray && t.GetArrayRank() == 1)
            {
                return IsSerializable(t.GetElementType(), 1);
            }
            if (depth == 0 && IsList(t))
            {
                return IsSerializable(t.GetGenericArguments()[0], 1);
            }
            return IsPlainSerializable(t);
        }

        /// <summary>
        /// A [Serializable] struct or class of the game's or the engine's (not a system type).
        /// </summary>
        private static bool IsPlainSerializable(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>
        /// Copies the serialized fields of from into to; engine object references go through remap.
        /// </summary>
        internal static void Copy(object from, object to, Func<Object, Object> remap, int depth = 0)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), remap, depth));
            }
        }

        private static object CopyValue(object value, Func<Object, Object> remap, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object obj)
            {
                return remap(obj);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), remap, depth), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, remap, depth));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            Copy(value, instance, remap, depth + 1);
            return instance;
        }

        /// <summary>
        /// Sets target's fields (or, failing a field, settable properties) from a JSON object.
        /// Engine asset fields take a resource path; GameObject and component fields take a path
        /// inside the prefab being built (prefabRoot).
        /// </summary>
        internal static void Populate(object target, JObject json, GameObject prefabRoot, int depth = 0)
        {
            Type type = target.GetType();
            FieldInfo[] fields = Fields(type);
            foreach (JProperty p in json.Properties())
            {
                if (target is Component && p.Name == "type")
                {
                    continue;
                }
                FieldInfo field = Array.Find(fields, f => f.Name == p.Name);
                if (field != null)
                {
                    field.SetValue(target, FromJson(p.Value, field.FieldType, prefabRoot, depth));
                    continue;
                }
                // Unlike Unity, whose serializer fills only fields and never calls property
                // setters, this stub falls back to a writable public instance property of the same
                // name when no serialized field matches the JSON key, so that property's setter
                // code runs while the object is loaded.
                PropertyInfo prop = Array.Find(type.GetProperties(BindingFlags.Instance | BindingFlags.Public), x => x.Name == p.Name && x.CanWrite);
                if (prop != null)
                {
                    prop.SetValue(target, FromJson(p.Value, prop.PropertyType, prefabRoot, depth));
                }
                else
                {
                    Debug.LogWarning(type.Name + " has no serialized field '" + p.Name + "'");
                }
            }
        }

        private static object FromJson(JToken token, Type type, GameObject prefabRoot, int depth)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Transform found = prefabRoot ? prefabRoot.transform.Find((string)token) : null;
                if (!found)
                {
                    Debug.LogWarning("No object at '" + token + "' for a " + type.Name + " field");
                    return null;
                }
                return type == typeof(GameObject) ? found.gameObject : (object)found.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load((string)token, type);
            }
            if (type.IsArray || IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JToken item in (JArray)token)
                {
                    items.Add(FromJson(item, element, prefabRoot, depth));
                }
                if (!type.IsArray)
                {
                    return items;
                }
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (token is JArray numbers && (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)))
            {
                return Numbers(numbers, type);
            }
            if (token is JObject obj && !type.IsPrimitive && type != typeof(string) && depth < MaxDepth)
            {
                object instance = Activator.CreateInstance(type, true);
                Populate(instance, obj, prefabRoot, depth + 1);
                return instance;
            }
            return token.ToObject(type);
        }

        /// <summary>
        /// A Vector2, Vector3 or Color from [x, y(, z)] or [r, g, b(, a)].
        /// </summary>
        internal static object Numbers(JArray a, Type type)
        {
            float At(int i, float missing)
            {
                return i < a.Count ? (float)a[i] : missing;
            }
            if (type == typeof(Color))
            {
                return new Color(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 1f));
            }
            Vector3 v = new Vector3(At(0, 0f), At(1, 0f), At(2, 0f));
            return type == typeof(Vector2) ? (object)(Vector2)v : v;
        }

        /// <summary>
        /// As Unity's asset loading leaves them: null strings become "", null arrays and lists
        /// empty, and null serializable classes new instances (also inside arrays and classes).
        /// </summary>
        internal static void Normalize(object target, int depth = 0)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null && (t == typeof(string) || t.IsArray || IsList(t) || IsPlainSerializable(t)))
                {
                    value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                }
                IEnumerable items = value is IList list ? list : new[] { value };
                foreach (object item in items)
                {
                    if (depth < MaxDepth && item != null && !item.GetType().IsValueType && IsPlainSerializable(item.GetType()))
                    {
                        Normalize(item, depth + 1);
                    }
                }
            }
        }
    }
}
