// Stand-in for Unity's AddComponentMenu attribute (UnityEngine): places a script in the editor's menu; nothing here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
