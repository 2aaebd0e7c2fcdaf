using System;
using UnityEngine;

/// <summary>
/// The game's log: each call goes to the Unity log (UnityEngine.Debug). The context object only
/// marks where a message came from and adds nothing to the text.
/// </summary>
public static class DevDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        Debug.LogError(message);
    }

    public static void LogException(Exception exception)
    {
        Debug.LogException(exception);
    }

    public static void LogException(Exception exception, UnityEngine.Object context)
    {
        Debug.LogException(exception);
    }
}
