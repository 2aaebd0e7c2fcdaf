// Stand-in for Unity's Debug (UnityEngine): log messages, one line each on stdout with a level prefix, also passed to the log callback.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prints each message as one line with a level prefix, its newlines turned into " | ", then
    /// hands the unchanged text to Application's log callback.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, ToText(message), null); }

        public static void LogWarning(object message) { Write(LogType.Warning, ToText(message), null); }

        public static void LogError(object message) { Write(LogType.Error, ToText(message), null); }

        public static void LogException(Exception exception)
        {
            string trace = exception.StackTrace ?? "";
            string top = trace.Split('\n')[0].Trim();
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + (top.Length > 0 ? " (" + top + ")" : ""), trace);
        }

        static string ToText(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(LogType type, string text, string stackTrace)
        {
            string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
            Console.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
            Application.LogCallback callback = Application.s_LogCallback;
            if (callback != null) callback(text, stackTrace ?? Environment.StackTrace, type);
        }
    }
}
