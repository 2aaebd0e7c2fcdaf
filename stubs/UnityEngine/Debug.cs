// Stand-in for Unity's Debug (UnityEngine): log messages, one line each on stdout with a level prefix, also passed to the log callback.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, ToText(message), Environment.StackTrace); }

        public static void LogWarning(object message) { Write(LogType.Warning, ToText(message), Environment.StackTrace); }

        public static void LogError(object message) { Write(LogType.Error, ToText(message), Environment.StackTrace); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static string ToText(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(LogType type, string text, string stackTrace)
        {
            string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
            Console.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
            Application.LogCallback callback = Application.s_LogCallback;
            if (callback != null) callback(text, stackTrace, type);
        }
    }
}
