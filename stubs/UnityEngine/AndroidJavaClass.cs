// Stand-in for Unity's AndroidJavaClass (UnityEngine): no Android runtime is present, so static calls do nothing and give default values.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public void CallStatic(string methodName, params object[] args) { }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }

        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
    }
}
