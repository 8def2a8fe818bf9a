// Stand-in for the Unity engine: Object.Instantiate's copying.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree: new components with their serialized fields copied, references
    /// inside the tree pointing at the copies; the copy's name gets "(Clone)", then it wakes.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return CloneTree(go, parent, worldPositionStays, new Dictionary<Object, Object>());
            }
            if (original is Component c)
            {
                Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
                CloneTree(c.gameObject, parent, worldPositionStays, copies);
                return copies[c];
            }
            Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
            Serialized.Copy(original, clone, o => o);
            clone.name = original.name + "(Clone)";
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays, Dictionary<Object, Object> map)
        {
            List<GameObject> nodes = new List<GameObject>();
            GameObject copy = CopyNode(original, null, map, nodes);
            Func<Object, Object> remap = o => map.TryGetValue(o, out Object mapped) ? mapped : o;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    Serialized.Copy(pair.Key, pair.Value, remap);
                }
            }
            copy.name = original.name + "(Clone)";
            Transform t = copy.transform;
            if (parent is null)
            {
                t.position = original.transform.position;
                t.eulerAngles = original.transform.eulerAngles;
            }
            else
            {
                t.SetParent(parent, false);
                if (worldPositionStays)
                {
                    t.position = original.transform.position;
                    t.eulerAngles = original.transform.eulerAngles;
                }
            }
            foreach (GameObject node in nodes)
            {
                node.isAsset = false;
                PlayerLoop.SceneObjects.Add(node);
            }
            Lifecycle.HierarchyChanged(copy);
            return copy;
        }

        /// <summary>
        /// Makes the copy's objects and blank components (as an asset, so nothing wakes yet).
        /// </summary>
        private static GameObject CopyNode(GameObject original, Transform parent, Dictionary<Object, Object> map, List<GameObject> nodes)
        {
            GameObject copy = new GameObject(original.name, true);
            nodes.Add(copy);
            copy.SetActive(original.activeSelf);
            copy.tag = original.tag;
            copy.transform.SetParent(parent, false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component blank = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(blank);
                map[c] = blank;
            }
            foreach (Transform child in original.transform.children)
            {
                if (!child.destroyed)
                {
                    CopyNode(child.gameObject, copy.transform, map, nodes);
                }
            }
            return copy;
        }
    }
}
