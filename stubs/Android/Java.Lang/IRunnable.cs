// Stand-in for Mono.Android's Java.Lang.IRunnable.
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Runnable", DoNotGenerateAcw = true)]
    public interface IRunnable : IJavaObject, IJavaPeerable
    {
        void Run();
    }
}
