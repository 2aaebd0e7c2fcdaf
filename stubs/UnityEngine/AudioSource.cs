// Stand-in for Unity's AudioSource (UnityEngine): no sound device; playing a sound ends at once.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void Play() { }

        public bool isPlaying { get { return false; } }
    }
}
