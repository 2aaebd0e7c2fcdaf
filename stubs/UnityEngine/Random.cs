// Stand-in for Unity's Random (UnityEngine): random numbers in a range.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        // a float in [min, max]
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

        // an int in [min, max), or min when max <= min
        public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }
    }
}
