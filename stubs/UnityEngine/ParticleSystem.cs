// Stand-in for Unity's ParticleSystem (UnityEngine): a placeholder component; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
    }
}
