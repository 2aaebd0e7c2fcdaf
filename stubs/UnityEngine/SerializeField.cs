// Stand-in for Unity's SerializeField (UnityEngine): marks a private field as saved with its object (copied by Instantiate, set by views).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
