// Stand-in for Unity's HideInInspector attribute (UnityEngine): hides a field in the editor; nothing here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
