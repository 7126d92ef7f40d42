// Stand-in for Mono.Android's Java.IO.PrintStream and Java.IO.ISerializable, as the Jcifs bindings
// derive from them: their Java side is not there.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.IO
{
    [Register("java/io/PrintStream", DoNotGenerateAcw = true)]
    public class PrintStream : Java.Lang.Object
    {
        protected PrintStream(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("java/io/Serializable", DoNotGenerateAcw = true)]
    public interface ISerializable : IJavaObject, IJavaPeerable
    {
    }
}
