// Stand-in for Unity's AudioSource (UnityEngine): a placeholder component.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
    }
}
