using System;
using UnityEngine;

/// <summary>
/// The game's log: each call goes to the Unity log (UnityEngine.Debug). The context object only
/// marks where a message came from and adds nothing to the text.
/// </summary>
public static class DevDebug
{
    public static void Log(object message, UnityEngine.Object context = null)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message, UnityEngine.Object context = null)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message, UnityEngine.Object context = null)
    {
        Debug.LogError(message);
    }

    public static void LogException(Exception exception, UnityEngine.Object context = null)
    {
        Debug.LogException(exception);
    }
}
