// Stand-in for UnityEngine's Random: a generator giving floats, ranges and points in a circle.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static float value { get { return (float)rng.NextDouble(); } }
        // float range: both ends included, as Unity's
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        // int range: max excluded (min when max <= min), as Unity's
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = rng.NextDouble() * 2.0 * System.Math.PI, r = System.Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a)));
            }
        }
    }
}
