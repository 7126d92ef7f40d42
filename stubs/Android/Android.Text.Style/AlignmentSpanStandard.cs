// Stand-in for Mono.Android's Android.Text.Style.AlignmentSpanStandard and Android.Text.Layout's
// alignment: a span that aligns its paragraph.
using Android.Runtime;

namespace Android.Text
{
    [Register("android/text/Layout", DoNotGenerateAcw = true)]
    public abstract class Layout : Java.Lang.Object
    {
        public enum Alignment
        {
            AlignNormal = 0,
            AlignOpposite = 1,
            AlignCenter = 2,
        }
    }
}

namespace Android.Text.Style
{
    [Register("android/text/style/AlignmentSpan$Standard", DoNotGenerateAcw = true)]
    public class AlignmentSpanStandard : Java.Lang.Object
    {
        public AlignmentSpanStandard(Android.Text.Layout.Alignment align) { Alignment = align; }

        public Android.Text.Layout.Alignment Alignment { get; }
    }
}
