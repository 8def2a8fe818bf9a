// Stand-in for the Unity engine: the UnityAction delegates.
namespace UnityEngine.Events
{
    /// <summary>
    /// A callback with no arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A callback with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);
}
