using System.Collections;
using UnityEngine;

/// <summary>
/// Lets plain classes run coroutines, on a hidden GameObject's MonoBehaviour.
/// </summary>
public class MonoLizer : Singleton<MonoLizer>
{
    /// <summary>
    /// The behaviour the coroutines run on.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }

    private Runner runner;

    public Coroutine StartRoutine(IEnumerator routine)
    {
        if (!runner)
        {
            runner = new GameObject("MonoLizer").AddComponent<Runner>();
        }
        return runner.StartCoroutine(routine);
    }
}
