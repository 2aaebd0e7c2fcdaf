/*
 * Three serializable log levels: Log 0, Warning 1, Error 2.
 */
#region

using System;
using UnityEngine;

#endregion

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [Serializable]
    public enum LogType
    {
        Log,
        Warning,
        Error
    }
}
