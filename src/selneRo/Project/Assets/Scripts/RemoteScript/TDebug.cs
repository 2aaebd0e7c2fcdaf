/*
 * Logging front end that forwards each call to DevDebug. Every method carries three Conditional
 * attributes, so the compiler keeps a call only where FORCE_LOG, UNITY_EDITOR or
 * UNITY_STANDALONE_WIN is defined at the call site. Object here is UnityEngine.Object, since
 * System is not imported.
 */
using System.Diagnostics;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class TDebug
    {
        /// <summary>
        /// Any one of the three symbols keeps the call. When none is defined, the argument
        /// expressions, such as a string.Format, are not evaluated either.
        /// </summary>
        [Conditional("FORCE_LOG")]
        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_STANDALONE_WIN")]
        public static void Log(object message)
        {
            DevDebug.Log(message);        
        }

        [Conditional("FORCE_LOG")]
        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_STANDALONE_WIN")]
        public static void Log(object message, Object context)
        {
            DevDebug.Log(message , context);
        }

        [Conditional("FORCE_LOG")]
        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_STANDALONE_WIN")]
        public static void LogError(object message)
        {
            DevDebug.LogError(message);
        }
        [Conditional("UNITY_EDITOR")]
        [Conditional("FORCE_LOG")]
        [Conditional("UNITY_STANDALONE_WIN")]
        public static void LogError(object message, Object context)
        {
            DevDebug.LogError(message, context);
        }
        [Conditional("UNITY_EDITOR")]
        [Conditional("FORCE_LOG")]
        [Conditional("UNITY_STANDALONE_WIN")]
        public static void LogException(System.Exception exception)
        {
            DevDebug.LogException(exception);
        }
        [Conditional("FORCE_LOG")]
        [Conditional("UNITY_STANDALONE_WIN")]
        [Conditional("UNITY_EDITOR")]
        public static void LogException(System.Exception exception, Object context)
        {
            DevDebug.LogException(exception , context);
        }
        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_STANDALONE_WIN")]
        [Conditional("FORCE_LOG")]
        public static void LogWarning(object message)
        {
            DevDebug.LogWarning(message);
        }
       
        [Conditional("FORCE_LOG")]
        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_STANDALONE_WIN")]
        public static void LogWarning(object message, Object context)
        {
            DevDebug.LogWarning(message, context);
        }

    }
}
