// Stand-in for Unity's ScriptableObject (UnityEngine): the base of data objects that are not on a GameObject.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
