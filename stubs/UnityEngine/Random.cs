// Stand-in for the Unity engine: Random (seeded the same at start and on StandIn.Reset, so runs repeat).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random(0);
        public static void InitState(int seed) => s_Random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : s_Random.Next(min, max);
        public static float Range(float min, float max) => min + (float)s_Random.NextDouble() * (max - min);
    }
}
