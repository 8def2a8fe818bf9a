// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A script component: its Awake, Start, Update, LateUpdate, OnGUI and OnDestroy methods,
    /// whatever their access, are called by the player loop; it can run coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Set once Start has run (at once when there is no Start).
        /// </summary>
        internal bool started;

        internal Action updateCall;
        internal Action lateUpdateCall;
        internal Action guiCall;

        internal override void OnWake() => Lifecycle.Wake(this);

        internal override void OnDestroyed()
        {
            StopAllCoroutines();
            Lifecycle.Call(this, Lifecycle.For(GetType()).onDestroy);
        }

        /// <summary>
        /// Starts a coroutine: its first step runs at once, the rest on later frames. It stops
        /// when this behaviour is destroyed or its object becomes inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Coroutine.Running.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines() => Coroutine.Running.ForEach(co => co.done |= co.owner == this);
    }
}
