// Stand-in for the Unity engine: how the engine finds and calls a script's lifecycle methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds lifecycle methods by reflection (the most derived declaration, any access), wakes
    /// components when their object becomes active, and stops coroutines when it goes inactive.
    /// </summary>
    internal static class Lifecycle
    {
        /// <summary>
        /// The lifecycle methods one script type declares or inherits.
        /// </summary>
        internal sealed class Methods
        {
            public MethodInfo awake, start, update, lateUpdate, onGui, onDestroy;
        }

        private static readonly Dictionary<Type, Methods> cache = new Dictionary<Type, Methods>();

        internal static Methods For(Type type)
        {
            if (!cache.TryGetValue(type, out Methods m))
            {
                cache[type] = m = new Methods
                {
                    awake = Find(type, "Awake"),
                    start = Find(type, "Start"),
                    update = Find(type, "Update"),
                    lateUpdate = Find(type, "LateUpdate"),
                    onGui = Find(type, "OnGUI"),
                    onDestroy = Find(type, "OnDestroy"),
                };
            }
            return m;
        }

        private static MethodInfo Find(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Enters a behaviour in the loop (when it has a Start, Update, LateUpdate or OnGUI) and
        /// calls its Awake.
        /// </summary>
        internal static void Wake(MonoBehaviour b)
        {
            Methods m = For(b.GetType());
            b.started = m.start == null;
            b.updateCall = Bind(b, m.update);
            b.lateUpdateCall = Bind(b, m.lateUpdate);
            b.guiCall = Bind(b, m.onGui);
            if (!b.started || b.updateCall != null || b.lateUpdateCall != null || b.guiCall != null)
            {
                PlayerLoop.Ticking.Add(b);
            }
            Call(b, m.awake);
        }

        /// <summary>
        /// Calls Start; a Start that returns IEnumerator runs as a coroutine.
        /// </summary>
        internal static void Start(MonoBehaviour b)
        {
            b.started = true;
            if (Call(b, For(b.GetType()).start) is IEnumerator routine)
            {
                b.StartCoroutine(routine);
            }
        }

        private static Action Bind(MonoBehaviour b, MethodInfo m) => m == null ? null : (Action)m.CreateDelegate(typeof(Action), b);

        /// <summary>
        /// Calls a lifecycle method; an exception it throws is logged.
        /// </summary>
        internal static object Call(MonoBehaviour b, MethodInfo m)
        {
            try
            {
                return m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, b);
                return null;
            }
        }

        /// <summary>
        /// After an object's active state or parent changed: wakes the components of what is now
        /// active in the scene for the first time, and stops the coroutines of what is inactive.
        /// </summary>
        internal static void HierarchyChanged(GameObject go)
        {
            if (go.isAsset || go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            for (int i = 0; i < go.components.Count; i++)
            {
                Component c = go.components[i];
                if (active && !c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    c.OnWake();
                }
                else if (!active && c is MonoBehaviour b)
                {
                    b.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.parentTransform == go.transform)
                {
                    HierarchyChanged(child.gameObject);
                }
            }
        }
    }
}
