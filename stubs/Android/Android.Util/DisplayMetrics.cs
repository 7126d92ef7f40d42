// Stand-in for Mono.Android's Android.Util.DisplayMetrics: the screen of this host (no screen: a
// medium-density phone's metrics).
using Android.Runtime;

namespace Android.Util
{
    [Register("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;
        public float ScaledDensity { get; set; } = 1f;
        public int WidthPixels { get; set; } = 360;
        public int HeightPixels { get; set; } = 640;
    }
}
