// Stand-in for Mono.Android's Android.Text.Method (IMovementMethod, LinkMovementMethod): how a text
// view moves through its text and follows links; kept on the view.
using Android.Runtime;
using Java.Interop;

namespace Android.Text.Method
{
    [Register("android/text/method/MovementMethod", DoNotGenerateAcw = true)]
    public interface IMovementMethod : IJavaObject, IJavaPeerable
    {
    }

    [Register("android/text/method/LinkMovementMethod", DoNotGenerateAcw = true)]
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
