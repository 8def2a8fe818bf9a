// Stand-in for the Unity engine: Application, the save folder and the log event.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Where saves go, and the event that reports every log message.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Receives a log message, its stack trace and its kind.
        /// </summary>
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// Raised for every Debug log message.
        /// </summary>
        public static event LogCallback logMessageReceived;

        private static bool raising;

        /// <summary>
        /// The folder named by GAME_SAVE_DIR, or "saves" in the working directory; made if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "saves") : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Calls the handlers; a message logged by a handler is not raised again.
        /// </summary>
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived == null || raising)
            {
                return;
            }
            raising = true;
            try
            {
                logMessageReceived(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                raising = false;
            }
        }
    }
}
