// Stand-in for the Unity engine: Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject; its name is the object's.
    /// </summary>
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        /// <summary>
        /// Set once the component's object has first been active in the scene.
        /// </summary>
        internal bool awoken;

        public GameObject gameObject => gameObjectRef;

        public Transform transform => gameObjectRef.transform;

        public override string name
        {
            get => gameObjectRef.name;
            set => gameObjectRef.name = value;
        }

        /// <summary>
        /// Runs once when the object is first active in the scene; MonoBehaviour calls Awake here.
        /// </summary>
        internal virtual void OnWake()
        {
        }

        /// <summary>
        /// Runs when a woken component is destroyed, before it reads as null.
        /// </summary>
        internal virtual void OnDestroyed()
        {
        }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();

        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();
    }
}
