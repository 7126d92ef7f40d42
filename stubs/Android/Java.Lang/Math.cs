// Stand-in for Mono.Android's Java.Lang.Math, over System.Math.
namespace Java.Lang
{
    public static class Math
    {
        public static double Abs(double a) => System.Math.Abs(a);
        public static float Abs(float a) => System.Math.Abs(a);
        public static int Abs(int a) => System.Math.Abs(a);
        public static long Abs(long a) => System.Math.Abs(a);
        public static double Log10(double a) => System.Math.Log10(a);
        public static int Min(int a, int b) => System.Math.Min(a, b);
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static double Min(double a, double b) => System.Math.Min(a, b);
        public static int Max(int a, int b) => System.Math.Max(a, b);
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static double Max(double a, double b) => System.Math.Max(a, b);
        /// <summary>
        /// Java gives 0 for NaN and clamps to the long range; this cast does neither.
        /// </summary>
        public static long Round(double a) => (long)System.Math.Floor(a + 0.5);
    }
}
