// Stand-in for the Unity engine: GameObject, a node of the scene that holds components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a name, an active flag, a tag, a RectTransform and its components.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>
        /// The components, the transform first.
        /// </summary>
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// True for a prefab asset loaded by Resources: never in the scene, never woken.
        /// </summary>
        internal bool isAsset;

        private bool activeFlag = true;

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject() : this("New Game Object", false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new RectTransform();
            Attach(transform);
            if (!asset)
            {
                PlayerLoop.SceneObjects.Add(this);
            }
        }

        /// <summary>
        /// The object's transform, always a RectTransform.
        /// </summary>
        public Transform transform { get; }

        /// <summary>
        /// This object itself, as for a component.
        /// </summary>
        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeFlag;

        /// <summary>
        /// Whether the object and all its parents are active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parentTransform)
                {
                    if (!t.gameObjectRef.activeFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Activates or deactivates the object: what becomes active for the first time wakes,
        /// what becomes inactive stops its coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeFlag != value)
            {
                activeFlag = value;
                Lifecycle.HierarchyChanged(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds a component; its Awake runs at once when the object is active in the scene.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Lifecycle.HierarchyChanged(this);
            return c;
        }

        /// <summary>
        /// Joins a new component to this object without waking it.
        /// </summary>
        internal void Attach(Component c)
        {
            c.gameObjectRef = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type) => Array.Find(components.ToArray(), c => type.IsInstanceOfType(c) && !c.destroyed);

        /// <summary>
        /// The T of this object and its descendants, depth first, this object first.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(found, includeInactive);
            }
            return found.ToArray();
        }

        /// <summary>
        /// The first T on this object or one of its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parentTransform)
            {
                T found = t.gameObjectRef.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            for (int i = 0; i < transform.children.Count; i++)
            {
                Transform child = transform.children[i];
                if (includeInactive || child.gameObjectRef.activeFlag)
                {
                    child.gameObjectRef.Collect(found, includeInactive);
                }
            }
        }

        /// <summary>
        /// The first active scene object with that tag, or null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
            => PlayerLoop.SceneObjects.Find(go => go.tag == tag && !go.destroyed && go.activeInHierarchy);

        /// <summary>
        /// Calls the method of that name (no parameter, or one taking value) on every
        /// MonoBehaviour of this object; an error is logged when none has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                Type type = c.GetType();
                MethodInfo m = !(c is MonoBehaviour) || c.destroyed ? null
                    : type.GetMethod(methodName, flags, null, Type.EmptyTypes, null)
                      ?? type.GetMethod(methodName, flags, null, new[] { value?.GetType() ?? typeof(object) }, null);
                if (m == null)
                {
                    continue;
                }
                received = true;
                try
                {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e, c);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
