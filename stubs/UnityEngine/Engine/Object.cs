// Stand-in for the Unity engine: UnityEngine.Object, the base of everything the engine owns.
namespace UnityEngine
{
    /// <summary>
    /// Base of engine objects: a name, and a lifetime that ends with Destroy. A destroyed object
    /// compares equal to null and converts to false, as in Unity.
    /// </summary>
    public class Object
    {
        private static int nextId;
        private readonly int id = ++nextId;
        private string objectName = "";

        /// <summary>
        /// Set once the object has been destroyed.
        /// </summary>
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        /// <summary>
        /// Destroys the object at the end of the frame (t seconds later when t is given).
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                PlayerLoop.ScheduleDestroy(obj, t);
            }
        }

        /// <summary>
        /// A copy of the original: a GameObject is copied with its children and components, and
        /// its behaviours wake.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);

        /// <summary>
        /// False for null and for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other is null && destroyed;

        public override int GetHashCode() => id;

        public override string ToString() => name + " (" + GetType().FullName + ")";
    }
}
