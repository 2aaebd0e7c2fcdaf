// Stand-in for Unity's SendMessageOptions (UnityEngine): whether a sent message must find a receiver.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
