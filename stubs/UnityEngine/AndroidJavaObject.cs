// Stand-in for Unity's AndroidJavaObject (UnityEngine): no Android runtime is present, so calls do nothing and give default values.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }

        public void Dispose() { }
    }
}
