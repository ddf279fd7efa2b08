// Stand-in for UnityEngine.Debug: each line printed as it happens, marked with its kind
// (Log, Warning, Error, Exception); lines from other threads are handed to the main loop.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Stand-in-only: every line logged, as (kind, text), for the host and tests.</summary>
        public static event Action<string, string> Logged;

        public static void Log(object message) => Write("Log", message);
        public static void Log(object message, Object context) => Write("Log", message);
        public static void LogFormat(string format, params object[] args) => Write("Log", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => Write("Warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning", string.Format(format, args));
        public static void LogError(object message) => Write("Error", message);
        public static void LogError(object message, Object context) => Write("Error", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error", string.Format(format, args));
        public static void LogException(Exception exception) =>
            Write("Exception", exception.GetType().Name + ": " + exception.Message + Environment.NewLine
                + string.Join(Environment.NewLine, (exception.StackTrace ?? "").Split('\n').Take(4).Select(l => "  " + l.Trim())));
        public static void LogException(Exception exception, Object context) => LogException(exception);

        static void Write(string kind, object message)
        {
            string text = message?.ToString() ?? "Null";
            if (!EngineLoop.IsMainThread) { EngineLoop.Post(() => Write(kind, text)); return; }
            Console.Out.WriteLine("[" + kind + "] " + text);
            Logged?.Invoke(kind, text);
        }
    }
}
