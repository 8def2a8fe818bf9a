// Stand-in for the Unity engine: Debug logging and LogType.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The kind of a log message.
    /// </summary>
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    /// <summary>
    /// Writes log lines on the console (warnings and errors prefixed) and raises
    /// Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message, Object context = null) => Write(Text(message), "", LogType.Log, Environment.StackTrace);

        public static void LogWarning(object message, Object context = null) => Write(Text(message), "[warning] ", LogType.Warning, Environment.StackTrace);

        public static void LogError(object message, Object context = null) => Write(Text(message), "[error] ", LogType.Error, Environment.StackTrace);

        public static void LogException(Exception exception, Object context = null)
            => Write(exception.GetType().Name + ": " + exception.Message, "[error] ", LogType.Exception, exception.StackTrace ?? "");

        private static string Text(object message) => message == null ? "Null" : message.ToString();

        private static void Write(string condition, string prefix, LogType type, string stackTrace)
        {
            Console.Out.WriteLine(prefix + condition);
            Application.Raise(condition, stackTrace, type);
        }
    }
}
