// Stand-in for Mono.Android's Java.Lang.Ref.WeakReference, over System.WeakReference.
using Android.Runtime;

namespace Java.Lang.Ref
{
    [Register("java/lang/ref/WeakReference", DoNotGenerateAcw = true)]
    public class WeakReference : Java.Lang.Object
    {
        readonly System.WeakReference reference;

        public WeakReference(Java.Lang.Object referent) { reference = new System.WeakReference(referent); }

        public Java.Lang.Object Get() => reference.Target as Java.Lang.Object;
    }
}
