// Stand-in for the Unity engine: Transform, an object's place in the tree and in space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parent, children and local position, rotation (euler angles) and scale. World position is
    /// the parent's world position plus the local one (rotation and scale are not applied); world
    /// angles add up the same way.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalEulerAngles;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        /// <summary>
        /// The parent; setting it keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// Moves this object under p (or to the top when p is null) as its last child;
        /// worldPositionStays keeps the world position and angles by changing the local ones.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            for (Transform t = p; t is not null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Vector3 worldEuler = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldEuler;
            }
            Lifecycle.HierarchyChanged(gameObject);
        }

        /// <summary>
        /// The child of that name, or the descendant at that "a/b" path, or null.
        /// </summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length > 0 && (current = current.children.Find(c => c.name == part && !c.destroyed)) is null)
                {
                    return null;
                }
            }
            return current;
        }

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentTransform is null ? 0 : parentTransform.children.IndexOf(this);

        /// <summary>
        /// Moves this object to that place among its siblings.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentTransform is not null)
            {
                List<Transform> siblings = parentTransform.children;
                siblings.Remove(this);
                siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
            }
        }

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        /// <summary>
        /// The world position: the parent's world position plus the local position.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform is null ? m_LocalPosition : parentTransform.position + m_LocalPosition;
            set => m_LocalPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        /// <summary>
        /// The local euler angles, each in [0, 360).
        /// </summary>
        public Vector3 localEulerAngles
        {
            get => m_LocalEulerAngles;
            set => m_LocalEulerAngles = Quaternion.NormalizeEuler(value);
        }

        /// <summary>
        /// The world euler angles: the parents' angles added to the local ones.
        /// </summary>
        public Vector3 eulerAngles
        {
            get => parentTransform is null ? m_LocalEulerAngles : Quaternion.NormalizeEuler(parentTransform.eulerAngles + m_LocalEulerAngles);
            set => localEulerAngles = parentTransform is null ? value : value - parentTransform.eulerAngles;
        }

        /// <summary>
        /// The children, in sibling order.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
