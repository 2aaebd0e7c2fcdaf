// Stand-in for Unity's ExecuteInEditMode attribute (UnityEngine): runs a script in the editor; nothing here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
