using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 自定义Log类
/// </summary>
public static class LogHelper
{
    /// <summary>
    /// log提示
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="obj"></param>
    [System.Diagnostics.Conditional("EnableMyLogger")]
    public static void Log(object msg, Object obj = null)
    {
        Debug.Log(msg, obj);
    }

    /// <summary>
    /// log警告，可能会出问题的地方需要用
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="obj"></param>
    [System.Diagnostics.Conditional("EnableMyLogger")]
    public static void LogWarning(object msg, Object obj = null)
    {
        Debug.LogWarning(msg, obj);
    }

    /// <summary>
    /// log错误，致命错误需要用
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="obj"></param>
    [System.Diagnostics.Conditional("EnableMyLogger")]
    public static void LogError(object msg, Object obj = null)
    {
        Debug.LogError(msg, obj);
    }




    /// <summary>
    /// A null action throws NullReferenceException.
    /// </summary>
    static public void InvokeAction(UnityAction _action)
    {
        _action();
    }

    static public void InvokeWithArg<T>(UnityAction<T> _action, T arg)
    {
        _action(arg);
    }
}
