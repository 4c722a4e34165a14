// Stand-in for Unity's Random (headless engine stand-in, see README), backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // max is exclusive for ints.
        public static int Range(int min, int max)
        {
            return min >= max ? min : generator.Next(min, max);
        }

        // max is inclusive for floats.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }
    }
}
