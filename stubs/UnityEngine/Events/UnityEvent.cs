// Stand-in for the Unity engine: UnityEvent, a list of listeners to call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// An event with runtime listeners (not serialized, so a copy starts with none); an exception
    /// in one listener is logged and the others still run.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>
        /// Calls every listener, in the order added.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
